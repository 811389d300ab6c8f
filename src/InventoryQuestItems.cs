/*
 * Keeps a list of item entries, each pairing an id, sprite and count with a UI object copied from
 * goEmpty whose Text child shows the count. AddItem creates the object and the entry. RemoveItem,
 * ChangeCount and GetCountFromItem find an entry by id with the same linear search and log an
 * error when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/** Управляет предметами в слоте NPC у которых есть квестовые предметы */
public class InventoryQuestItems : MonoBehaviour {

    /** Объект из которого создаются предметы */
    public GameObject goEmpty;

    /** Имеющиеся предметы */
    public List<ItemData> listItems = new List<ItemData>();
    
    /** Добавляет предмет */
    public void AddItem(int id,  Sprite item, int count)
    {
        // Instantiate without a parent leaves the copy at the scene root.
        GameObject gameObject =  GameObject.Instantiate(goEmpty);

        gameObject.GetComponentInChildren<Text>().text = count.ToString();
        gameObject.GetComponent<Image>().sprite = item;

        // Ids are not checked for duplicates; later lookups act only on the first entry with a
        // given id.
        listItems.Add(new ItemData(item,count, gameObject.gameObject) { id = id });
    }

    /** Удаляет предмет */
    public void RemoveItem(int id)
    {
        int exist = -1;

        for(int i = 0; i < listItems.Count; i++)
        {
            if(listItems[i].id == id)
            {
                exist = i;
                break;
            }
        }

        if (exist >= 0)
        {
            Destroy(listItems[exist].goItem);
            listItems.RemoveAt(exist);
        }
        else
        {
            Debug.LogError("Not Finding item id: " + id);
        }
    }

    /** Устанавливает данные количество предметов */
    public void ChangeCount(int id, int newCount)
    {
        int exist = -1;

        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i].id == id)
            {
                exist = i;
                break;
            }
        }

        if (exist >= 0)
        {
            // The stored count and the label set in AddItem are both updated.
            listItems[exist].count = newCount;
            listItems[exist].goItem.GetComponentInChildren<Text>().text = newCount.ToString();
        }
        else
        {
            Debug.LogError("Not Finding item id: " + id);
        }
    }

    /** Получаем значение количества предметов из существующего списка предметов */
    public int GetCountFromItem(int id)
    {
        int exist = -1;

        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i].id == id)
            {
                exist = i;
                break;
            }
        }

        if (exist >= 0)
        {
            return listItems[exist].count;
        }
        else
        {
            Debug.LogError("Not Finding item id: " + id);
        }

        // A missing id logs an error and reads as 0, the same as an entry whose count is 0.
        return 0;
    }
    
    /** Данные о предмете */
    public class ItemData
    {
        public int id;

        /** Текстурка */
        public Sprite item;

        /** Количество */
        public int count;

        /** Объект с данными */
        public GameObject goItem;

        /// <summary>
        /// The id is not a constructor argument; AddItem sets it through an object initializer.
        /// </summary>
        public ItemData(Sprite item, int count, GameObject goItem)
        {
            this.item = item;
            this.count = count;
            this.goItem = goItem;
        }
    }

}
