/*
 * Builds a column of chat bubbles from sList, alternating left and right speakers, and feeds in
 * new ones as old ones leave. Awake fills charaList by index parity, and InitializeScene creates
 * frozen bubbles until one lands more than five units below the manager. Start schedules Wait to
 * set them rising after five seconds. Each departure sets the static addCount, and Update then
 * places the next line below lastChatBubble. Update also removes baseCollider once all lines are
 * placed, and removes exitCollider on Return while the static onExit is true.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ChatBubbleManager : MonoBehaviour
{
    public float ascendingSpeed = 1f;
    public GameObject newChatBubble;
    public static GameObject lastChatBubble;
    public List<string> sList;
    public List<int> charaList;
    public int index = 0;
    public static ChatBubbleManager Instance;
    /// <summary>
    /// Static and shared by every manager; Awake clears it, so a bubble that left in an earlier scene
    /// doesn't trigger a spawn in the next.
    /// </summary>
    public static int addCount = 0;
    public List<GameObject> waitList;
    public GameObject baseCollider;
    public GameObject exitCollider;
    public static bool onExit;
    public GameObject exitHint;
    // Start is called before the first frame update
    void Awake()
    {
        Instance = this;
        addCount = 0;
        charaList = new List<int>();
        waitList = new List<GameObject>();
        for (int i = 0; i < sList.Count; i++)
        {
            // Even indexes get -1 and odd indexes get 1, which selects the L or R prefab and the
            // side of the bubble.
            int num = i % 2 == 0 ? -1 : 1;
            charaList.Add(num);
        }
        InitializeScene();
    }

    // Update is called once per frame
    void Update()
    {
        if (addCount == 1 && index < sList.Count)
        {
            // Consumes the signal, so each departure spawns at most one bubble.
            addCount--;
            string s = sList[index];
            // Lines wrap at 18 characters. A 10-character line gives 1 row, width 5.78 and text
            // width 4.78. A 40-character line gives 3 rows, width 9.6 and text width 8.6.
            float heightMultiple = Mathf.Ceil(s.Length / 18f);
            float width = heightMultiple > 1 ? 9.6f : 0.4777778f * s.Length + 1;
            float height = heightMultiple;
            float textWidth = heightMultiple > 1 ? 8.6f : width - 1;
            float textHeight = height;
            // The prefab set is chosen by this object's name: level 1 uses one pair, and any other
            // name uses the second pair.
            if (gameObject.name == "ChatBubbleManagerLevel_1")
            {
                if (charaList[index] == -1)
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaL1");
                }
                else
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaR1");
                }
            }
            else
            {
                if (charaList[index] == -1)
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaL2");
                }
                else
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaR2");
                }
            }
            // The loaded prefab is configured in place and then cloned, so each clone copies the
            // sizes set just before it.
            var sprite = newChatBubble.transform.Find("Bubble");
            sprite.GetComponent<SpriteRenderer>().size = new Vector2(width, height);
            // The anchor sits eight units to the side, and the sprite is offset back toward the
            // middle, so a left bubble extends right and a right bubble extends left. The sprite's
            // centre drops by half its height.
            sprite.localPosition = new Vector2((width / 2 + 0.8f) * -charaList[index], 0.5f - (height / 2));
            RectTransform textRect = (RectTransform)newChatBubble.transform.Find("Text");
            textRect.GetComponent<TextMeshPro>().SetText(s);
            if (heightMultiple > 1)
            {
                // 5.6 equals 0.8 plus half of the 9.6 width, which centres wrapped text on the
                // sprite.
                textRect.localPosition = new Vector2(5.6f * -charaList[index], 0.5f - (height / 2));
            }
            else
            {
                textRect.localPosition = new Vector2((0.8f + width / 2) * -charaList[index], 0.5f - (height / 2));
            }
            textRect.localScale = new Vector2(1, 1);

            Vector2 forText = textRect.sizeDelta;
            forText.x = textWidth;
            forText.y = textHeight;
            textRect.sizeDelta = forText;

            // Stacks below lastChatBubble, one unit below the bottom of its bubble sprite;
            // lastChatBubble must already exist, which InitializeScene ensures when sList isn't
            // empty.
            var targetPos = new Vector3(8f * charaList[index], (((lastChatBubble.transform.position - transform.position).y) - (lastChatBubble.transform.Find("Bubble").GetComponent<SpriteRenderer>().size.y)) - 1, 0) + transform.position;
            lastChatBubble = Instantiate(newChatBubble, targetPos, Quaternion.identity);
            index++;
        }
        // Checked every frame once every line has been placed.
        if (index >= sList.Count)
        {
            Destroy(baseCollider);
        }
        // onExit is static and is not set in this class.
        if (onExit && Input.GetKeyDown(KeyCode.Return))
        {
            exitHint.SetActive(false);
            Destroy(exitCollider);
        }
    }
    void Start()
    {
        // Calls Wait by name after five seconds.
        Invoke("Wait", 5f);
    }
    private void InitializeScene()
    {
        while (index < sList.Count)
        {
            string s = sList[index];
            float heightMultiple = Mathf.Ceil(s.Length / 18f);
            float width = heightMultiple > 1 ? 9.6f : 0.4777778f * s.Length + 1;
            float height = heightMultiple;
            float textWidth = heightMultiple > 1 ? 8.6f : width - 1;
            float textHeight = height;
            if (gameObject.name == "ChatBubbleManagerLevel_1")
            {
                if (charaList[index] == -1)
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaL1");
                }
                else
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaR1");
                }
            }
            else
            {
                if (charaList[index] == -1)
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaL2");
                }
                else
                {
                    newChatBubble = Resources.Load<GameObject>("ChatBubble_Paraver/ChatBubble_ParaR2");
                }
            }

            // The first bubble sits four units above the manager.
            if (lastChatBubble == null)
            {
                var sprite = newChatBubble.transform.Find("Bubble");
                sprite.GetComponent<SpriteRenderer>().size = new Vector2(width, height);
                sprite.localPosition = new Vector2((width / 2 + 0.8f) * -charaList[index], 0.5f - (height / 2));
                RectTransform textRect = (RectTransform)newChatBubble.transform.Find("Text");
                textRect.GetComponent<TextMeshPro>().SetText(s);
                if (heightMultiple > 1)
                {
                    textRect.localPosition = new Vector2(5.6f * -charaList[index], 0.5f - (height / 2));
                }
                else
                {
                    textRect.localPosition = new Vector2((0.8f + width / 2) * -charaList[index], 0.5f - (height / 2));
                }
                textRect.localScale = new Vector2(1, 1);

                Vector2 forText = textRect.sizeDelta;
                forText.x = textWidth;
                forText.y = textHeight;
                textRect.sizeDelta = forText;
                var targetPos = new Vector3(8f * charaList[index], 4, 0);
                lastChatBubble = Instantiate(newChatBubble, transform.position + targetPos, Quaternion.identity);
                // Starts frozen until Wait runs.
                lastChatBubble.GetComponent<ChatBubbleBehaviour>().ascendingSpeed = 0;
                index++;
                waitList.Add(lastChatBubble);
                continue;
            }

            var sprite2 = newChatBubble.transform.Find("Bubble");
            sprite2.GetComponent<SpriteRenderer>().size = new Vector2(width, height);
            sprite2.localPosition = new Vector2((width / 2 + 0.8f) * -charaList[index], 0.5f - (height / 2));
            RectTransform textRect2 = (RectTransform)newChatBubble.transform.Find("Text");
            textRect2.GetComponent<TextMeshPro>().SetText(s);
            if (heightMultiple > 1)
            {
                textRect2.localPosition = new Vector2(5.6f * -charaList[index], 0.5f - (height / 2));
            }
            else
            {
                textRect2.localPosition = new Vector2((0.8f + width / 2) * -charaList[index], 0.5f - (height / 2));
            }
            textRect2.localScale = new Vector2(1, 1);

            Vector2 forText2 = textRect2.sizeDelta;
            forText2.x = textWidth;
            forText2.y = textHeight;
            textRect2.sizeDelta = forText2;

            // A previous bubble four units up with a sprite height of 1 puts this one at 4 - 1 - 1
            // = 2 units up.
            var targetPos2 = new Vector3(8f * charaList[index], (((lastChatBubble.transform.position - transform.position).y) - (lastChatBubble.transform.Find("Bubble").GetComponent<SpriteRenderer>().size.y)) - 1, 0) + transform.position;
            lastChatBubble = Instantiate(newChatBubble, targetPos2, Quaternion.identity);
            lastChatBubble.GetComponent<ChatBubbleBehaviour>().ascendingSpeed = 0;
            waitList.Add(lastChatBubble);
            index++;
            // Stops once a bubble lands more than five units below the manager. That bubble is
            // already counted, and later lines are left for Update.
            if (targetPos2.y < transform.position.y - 5)
            {
                break;
            }
        }

    }
    /// <summary>
    /// Only bubbles from InitializeScene are in waitList; those made in Update keep the speed from
    /// their prefab.
    /// </summary>
    void Wait()
    {
        foreach (GameObject go in waitList)
        {
            go.GetComponent<ChatBubbleBehaviour>().ascendingSpeed = 1f;
        }
    }
}
