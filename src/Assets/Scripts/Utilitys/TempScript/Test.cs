using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    [System.Serializable]
    public class Demo
    {
        /// <summary>
        /// Unity's serializer skips Dictionary fields, so this does not appear in the Inspector
        /// even though the class is Serializable.
        /// </summary>
        public Dictionary<int, int> dic = new Dictionary<int, int>();

    }
    private Demo demo = new Demo();

    // Start is called before the first frame update
    void Start()
    {
        demo.dic.Add(0, 1);
        demo.dic.Add(1, 2);
        demo.dic.Add(3, 4);
    }

    // Update is called once per frame
    void Update()
    {
        Input.GetKeyDown(KeyCode.Space);
    }
}
