/*
 * Lazily created singleton that keeps object pools for Bubble and Character prefabs across scene
 * loads. Instance builds a GameObject named Pool on first use; AddComponent runs Awake right away,
 * so both prefabs are loaded from Resources before any pool is built. Each pool is constructed on
 * its first access, instantiates new items as children of the Pool, activates them on Get, and on
 * Release moves them back under the Pool and deactivates them.
 */
using UnityEngine;
using UnityEngine.Pool;

public class Pool : MonoBehaviour
{
    static public Pool instance;

    static public Pool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("Pool").AddComponent<Pool>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public Character characterPrefab;
    public Bubble bubblePrefab;

    ObjectPool<Bubble> bubblePool;
    public ObjectPool<Bubble> BubblePool
    {
        get
        {
            if (bubblePool == null)
            {
                bubblePool = new ObjectPool<Bubble>
                    (
                     createFunc: () => GameObject.Instantiate(bubblePrefab, transform),
                     actionOnGet: item => item.gameObject.SetActive(true),
                     actionOnRelease: item =>
                     {
                         // Users such as Shooter reparent bubbles, so release brings them back
                         // under the pool object, which survives scene loads.
                         item.transform.SetParent(transform);
                         item.gameObject.SetActive(false);
                     }
                    );
            }

            return bubblePool;
        }
    }

    ObjectPool<Character> characterPool;
    public ObjectPool<Character> CharacterPool
    {
        get
        {
            if (characterPool == null)
            {
                characterPool = new ObjectPool<Character>
                    (
                     createFunc: () => GameObject.Instantiate(characterPrefab, transform),
                     actionOnGet: item => item.gameObject.SetActive(true),
                     actionOnRelease: item =>
                     {
                         item.transform.SetParent(transform);
                         item.gameObject.SetActive(false);
                     }
                    );
            }

            return characterPool;
        }
    }

    private void Awake()
    {
        characterPrefab = Resources.Load<Character>("Character");
        bubblePrefab = Resources.Load<Bubble>("Bubble");
    }
}
