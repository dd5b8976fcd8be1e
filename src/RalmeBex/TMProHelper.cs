/*
 * Finds a scene object by name and returns its TextMeshPro component, or null when the object is
 * missing or lacks the component.
 */
using UnityEngine;
using TMPro;


namespace RalmeBex
{
    class TMProHelper
    {
        /// <summary>
        /// 透過 gameobject，取得該物件的 textmeshpro 成份.
        /// </summary>
        public static TextMeshPro GetTextMeshPro(string obj_name)
        {
            GameObject obj = GameObject.Find(obj_name);
            if (obj != null)
            {
                return obj.GetComponent<TextMeshPro>();
            }
            return null;
        }
    }
}
