// The start: does the Unity player's part for this game. It registers the prefabs and scenes (Setup),
// starts the game in scene 0, then reads standard input line by line:
//   [N] [KEY ...]       hold these KeyCodes for N frames (1 if left out); an empty line is one frame
//   show                print every active object: path, world position, layer, text
//   menu OBJECT LABEL   run the [ContextMenu] item LABEL of a component on the object named OBJECT
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

Setup.Register();
Engine.StartGame();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.FirstOrDefault() == "show")
        foreach (var go in Engine.Objects)
        {
            var path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            Console.WriteLine($"{path} {go.transform.position} layer {go.layer}{(go.TryGetComponent<TextMeshPro>(out var text) ? $" \"{text.text}\"" : "")}");
        }
    else if (words.FirstOrDefault() == "menu" && words.Length > 2)
    {
        var label = string.Join(' ', words.Skip(2));
        foreach (var component in Engine.ComponentsOf(Engine.Objects.First(g => g.name == words[1])))
            foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(m => m.GetCustomAttribute<ContextMenuAttribute>()?.menuItem == label))
                method.Invoke(component, null);
    }
    else
    {
        var frames = words.Length > 0 && int.TryParse(words[0], out var n) ? n : 1;
        var keys = words.Skip(frames.ToString() == words.FirstOrDefault() ? 1 : 0).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
        for (int i = 0; i < frames; i++)
            Engine.Frame(keys);
    }
}
