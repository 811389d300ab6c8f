/*
 * While sorting is on, every timeUpdate seconds, reads every Text below this object as an integer.
 * It then reorders the Texts' parent objects so the highest value comes first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/** Контролирует сортировку бросовыъ предметов */
public class InventoryView : MonoBehaviour
{
    struct Data
    {
        /** Значение стоимости предмета */
        public int intValue;

        /** Трансформ обекта со значением стоимости */
        public Transform transform;
    }

    /** Вкл Выкл сортировку */
    public bool sorting;

    /** Текущее время для отсчета таймера сортировки */
    private float timeSorting = 0f;

    /** таймер сортировки */
    public float timeUpdate = 0.1f;

    /** Данные для слотов предметов */
    List<Data> listData = new List<Data>();
    
    private void Update()
    {
        if (sorting)
        {
            timeSorting += Time.deltaTime;

            if (timeSorting >= timeUpdate)
            {
                timeSorting = 0;

                listData.Clear();
                Text[] texts = GetComponentsInChildren<Text>();

                foreach (var item in texts)
                {
                    Data newData = new Data();
                    // int.Parse throws on any Text that is not a whole number, which stops the
                    // rest of this pass.
                    newData.intValue = int.Parse(item.text);
                    newData.transform = item.transform.parent;

                    listData.Add(newData);
                }

                // Bubble sort in descending order: values 5, 9, 2 become 9, 5, 2, and equal values
                // keep their relative order.
                for (int i = 0; i < listData.Count; i++)
                {
                    for (int j = 0; j < listData.Count - i - 1; j++)
                    {
                        if (listData[j].intValue < listData[j + 1].intValue)
                        {
                            Data temp = listData[j];
                            listData[j] = listData[j + 1];
                            listData[j + 1] = temp;
                        }
                    }
                }

                for (int i = 0; i < listData.Count; i++)
                {
                    // Assigning sibling indices in sorted order puts the highest value's parent at
                    // index 0.
                    listData[i].transform.SetSiblingIndex(i);
                }
            }
        }
    }
}
