/*
 * Turns a Layer value into a one-bit mask: layer 3 gives 8.
 */
using UnityEngine;

public static class LayerExtension
{
    public static int GetMask(this Layer layer)
    {
        return 1 << (int)layer;
    }


}
