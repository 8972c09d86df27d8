/*
 * Fires pooled bullet bubbles from this object's position on a timer. Update counts frame time and
 * calls Shoot with the position of the object tagged Player until shootTimes shots are done. Shoot
 * takes a bubble from CreateBubble, labels it with a random entry from texts, and sets its
 * velocity either toward the target or to the fixed speed vector.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AutoShooter : MonoBehaviour
{
    public bool ShootToPlayer = true;
    public int shootTimes = 1;
    public float shootInterval = 1;
    public Vector2 speed = Vector2.one;
    public System.Collections.Generic.List<string> texts = new() { "Test" };
    float timer;
    int shots;

    // Every shootInterval seconds, shootTimes times in all, fires at the player.
    void Update()
    {
        timer += Time.deltaTime;
        if (shots < shootTimes && timer >= shootInterval)
        {
            // The timer resets to zero rather than subtracting the interval, so any time past
            // shootInterval is dropped.
            timer = 0;
            shots++;
            Shoot(GameObject.FindGameObjectWithTag("Player").transform.position);
        }
    }

    private Bubble CreateBubble()
    {
        var bubble = Pool.Instance.BubblePool.Get();
        bubble.gridSize = new(5, 5);
        bubble.arrange_dir = Bubble.ArrangeDirection.Horizontal;
        bubble.growth_dir = Bubble.GrowthDirection.DownRight;
        bubble.SetIsBullet(true);
        bubble.Color = BubbleColor.Other;
        return bubble;
    }

    public void Shoot(Vector3 target)
    {
        var bubble = CreateBubble();
        bubble.GetComponent<SortingGroup>().sortingOrder = 10;
        // Random.Range with int arguments excludes the upper bound, so indexes run from 0 to
        // Count-1.
        bubble.AddText(texts[Random.Range(0, texts.Count)]);
        bubble.transform.position = transform.position;

        if (ShootToPlayer)
        {
            var normal = (target - transform.position).normalized;
            // When aiming, only speed.x is used as the speed. For example, a target 3 right and 4
            // up gives normal (0.6, 0.8), and with speed.x 2 the velocity is (1.2, 1.6).
            bubble.Speed = normal * speed.x;
        }
        else
            bubble.Speed = speed;
    }
}
