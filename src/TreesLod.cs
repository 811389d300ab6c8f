/*
 * Culls this object's child trees by grid blocks. On Start, each tree is moved under a block
 * parent that covers a square of the world. Every few tenths of a second, blocks farther than dist
 * from the main camera are deactivated. All block parents share one static root object, blocks
 * without trees are dropped, and both the block size and the distance scale with
 * QualitySettings.lodBias.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreesLod : MonoBehaviour
{
    public float blockSize = 100;
    public float dist = 300;
    float t1, intr = 0.3f;
    Transform[] trees;
    List<TreesBlock> blocks;
    const float worldSize = 1500;
    void Start()
    {
        // The check interval grows with distance: with dist 300 it is 0.3 * 6 = 1.8 seconds. The
        // random start phase spreads the checks of several TreesLod objects over different frames.
        intr *= (dist / 50f);
        t1 = intr * Random.value;
        parent_obj = new GameObject().transform;
        parent_obj.name = "TreesLod_" + transform.name;
        blockSize *= QualitySettings.lodBias;
        dist *= QualitySettings.lodBias;
        blocks = new List<TreesBlock>();
        trees = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            trees[i] = transform.GetChild(i);
        }
        // Block centres step by 2 * blockSize from -1500 to just below 1500, and each block takes
        // the trees within blockSize of it on x and z. A tree on a shared edge ends up in the
        // later block, and trees outside the range stay where they are.
        float x, z;
        x = -worldSize;
        while (x < worldSize)
        {
            z = -worldSize;
            while (z < worldSize)
            {
                TreesBlock tb = new TreesBlock(new Vector3(x, 0, z), trees, blockSize);
                if (tb.GetCount() > 0)
                {
                    blocks.Add(tb);
                }
                z += blockSize * 2;
            }
            x += blockSize * 2;
        }
    }
    static Transform parent_obj;
    void Update()
    {
        if (Time.deltaTime < intr)
        {
            t1 += Time.deltaTime;
        }
        if (t1 < intr)
        {
            return;
        }
        if (Camera.main == null)
        {
            return;
        }
        t1 = 0;
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].SetActive((Vector3.Distance(blocks[i].GetPos(), Camera.main.transform.position) < dist));
        }
    }
    struct TreesBlock
    {
        Transform this_t;
        public TreesBlock(Vector3 p, Transform[] all, float size)
        {
            this_t = new GameObject().transform;
            this_t.position = p;
            this_t.SetParent(parent_obj);
            for (int i = 0; i < all.Length; i++)
            {
                var d = all[i].position - this_t.position;
                if (Mathf.Abs(d.x) <= size && Mathf.Abs(d.z) <= size)
                {
                    all[i].SetParent(this_t);
                }
            }
            // New blocks start inactive, which hides their trees until the first distance check.
            SetActive(false);
            this_t.gameObject.name = "treesBlocs pos = " + this_t.position;
            if (GetCount() == 0)
            {
                DestroyObj();
            }
        }
        public void SetActive(bool v)
        {
            this_t.gameObject.SetActive(v);
        }
        public Vector3 GetPos()
        {
            return this_t.position;
        }
        public int GetCount()
        {
            return this_t.childCount;
        }
        public void DestroyObj()
        {
            UnityEngine.Object.Destroy(this_t.gameObject);
        }
    }
}
