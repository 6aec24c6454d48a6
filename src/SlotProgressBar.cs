/*
 * Shows progress as a row of slot objects instantiated from SlotPrefab, with the first Progress
 * slots switched on. The component also runs in edit mode. Update compares SlotCount and Progress
 * with cached copies, rebuilds the slots when the count changes and re-toggles them when progress
 * changes. Slot objects come from a Pool that reactivates deactivated instances before
 * instantiating new ones. An optional SlotBehaviour callback is invoked for every non-null slot on
 * each progress update.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SlotProgressBar : MonoBehaviour 
{
    /// <summary>
    /// Get reuses a queued object or instantiates the source and always activates the result.
    /// Delete deactivates an object and queues it. Destroy only destroys queued objects, not ones
    /// currently handed out.
    /// </summary>
    public class Pool
    {
        public GameObject source;
        private Queue<GameObject> items;

        public Pool(GameObject source)
        {
            this.source = source;
            this.items = new Queue<GameObject>();
        }

        public GameObject Get()
        {
            GameObject item;
            if (items.Count == 0)
            {
                item = GameObject.Instantiate(source) as GameObject;
            }
            else
            {
                item = items.Dequeue();
            }
            item.SetActive(true);
            return item;
        }

        public void Delete(GameObject item)
        {
            item.SetActive(false);
            items.Enqueue(item);
        }

        public void Destroy()
        {
            foreach (GameObject item in items)
            {
                GameObject.Destroy(item);
            }
        }
    }

    public UIContainer Size;

    public GameObject SlotPrefab;

    public int SlotCount = 4;

    public int Progress = 0;

    public int SlotsAcross = 0;

    public bool ScaleSlots = false;

    private int oldSlotCount;
    private int oldProgress;

    private List<SlotProgressBarSlot> slots;

    public List<SlotProgressBarSlot> Slots
    {
        get { return slots; }
    }

    public delegate void SlotBehaviourHandler(SlotProgressBarSlot slot, bool active, int index);

    public SlotBehaviourHandler SlotBehaviour;

    private Pool pool;

    void Awake() 
    {
        // Update also creates the pool when none exists yet.
        pool = new Pool(SlotPrefab);  
    }
    
    void OnDestroy() 
    {
        if (pool != null)
        {
            pool.Destroy();
        }        
    }

    private void Update()
    {
        if(SlotPrefab == null)
            return;

        if (Size == null)
            return;

		if (pool == null)
		{
			pool = new Pool(SlotPrefab);
		}

        // Swapping the prefab only affects later instantiations, so objects already queued keep
        // the old prefab's shape.
        if (pool.source != SlotPrefab)
        {
            pool.source = SlotPrefab;
        }

        // A null list forces the first build even when SlotCount equals the cached value.
        if (SlotCount != oldSlotCount || slots == null)
        {
            oldSlotCount = SlotCount;
            Initialize();
        }

        if (Progress != oldProgress)
        {
            oldProgress = Progress;
            UpdateProgress();
        }                
    }

    public void Initialize()
    {
        // The source is hidden; clones of an inactive object start inactive, and Pool.Get
        // activates each one.
        SlotPrefab.gameObject.SetActive(false);

        // Delete children and return them to the pool
        List<Transform> children = new List<Transform>();
        // Children are copied into a list first, because reparenting them while iterating the
        // transform would change the collection being enumerated.
        foreach (Transform child in transform)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            pool.Delete(child.gameObject);
            child.parent = null;
        }        
        
        slots = new List<SlotProgressBarSlot>();
        for(int i=0; i<SlotCount; i++)
        {
            GameObject slot = pool.Get();
            // Slots take this bar's layer so they render with it.
            NGUITools.SetLayer(slot, gameObject.layer);

            slot.transform.parent = transform;
            slot.transform.localScale = pool.source.transform.localScale;
            // A prefab without SlotProgressBarSlot adds a null entry, which the later loops skip.
            slots.Add(slot.GetComponent<SlotProgressBarSlot>());
        }
        ArrangeSlots();
        UpdateProgress();
    }
    
    private void ArrangeSlots()
    {
        // Slots are spread over at least as many columns as there are slots; a larger SlotsAcross
        // leaves empty columns on the right.
        int across = Mathf.Max(SlotsAcross, slots.Count);
        if (ScaleSlots)
        {
            float slotWidth = Size.size.x / across;
            for (int i = 0; i < slots.Count; i++)
            {
                UIContainer c = slots[i].GetComponent<UIContainer>();
                if (c != null)
                {
                    c.size = new Vector2(slotWidth, c.size.y);
                }
                // Width 100 with 4 slots gives slotWidth 25 and centres at -37.5, -12.5, 12.5 and
                // 37.5; each later slot sits 0.1 further toward negative z.
                slots[i].transform.localPosition = new Vector3(-Size.size.x * 0.5f + i * slotWidth + slotWidth * 0.5f, 0, i * -0.1f);
            }
        }
        else
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i] == null)
                {
                    continue;
                }

                // Slots sit at equal gaps with margins at both ends: width 100 and across 4 give
                // -30, -10, 10 and 30.
                slots[i].transform.localPosition = new Vector3(Size.size.x / (across + 1) * (i + 1) - Size.size.x * 0.5f, 0, i * -0.1f);
            }
        }
    }

    private void UpdateProgress()
    {
        if (slots == null)
        {
            Initialize();
        }

        for(int i=0; i<slots.Count; i++)
        {
            SlotProgressBarSlot slot = slots[i];

            if(slot == null)
            {
                continue;
            }
            
            // Progress 2 switches on slots 0 and 1; a Progress of 0 or less switches all off.
            bool on = Progress > i;

			slot.On.SetActive(on);
			slot.Off.SetActive(!on);

            if (SlotBehaviour != null)
            {
                SlotBehaviour(slot, on, i);
            }
        }
    }

    public SlotProgressBarSlot GetSlot(int index)
    {
        // Indexes outside 0 to Count-1 return null instead of throwing.
        if (index < 0)
            return null;
        if (index >= slots.Count)
            return null;
        return slots[index];
    }
}
