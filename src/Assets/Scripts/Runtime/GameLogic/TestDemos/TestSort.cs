using System.Collections.Generic;
using UnityEngine;

namespace TestDemos
{
    public class TestSort : MonoBehaviour
    {
        /// <summary>
        /// 数据集合
        /// </summary>
        public List<int> datas;
        // Start is called before the first frame update
        void Start()
        {
            DataAddtion dataAddtion = new DataAddtion();
            dataAddtion.AddData(1);
            dataAddtion.AddData(2);
            // Only the last key is kept, so the two logs should read 8 and then 3.
            long key = dataAddtion.AddData(5);
            Debug.Log(dataAddtion.GetTotal());
            dataAddtion.RemoveData(key);
            Debug.Log(dataAddtion.GetTotal());
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Debug.Log(GuidToLongID());
            }
        }

        /// <summary>
        /// 将Guid转换成长整型
        /// </summary>
        public static long GuidToLongID()
        {
            byte[] buffer = System.Guid.NewGuid().ToByteArray();
            // Only the first 8 of the Guid's 16 bytes become the long, and the other 8 are
            // dropped.
            return System.BitConverter.ToInt64(buffer, 0);
        }
    }
}
