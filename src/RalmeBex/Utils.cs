/*
 * Static helpers that find scene objects by name and return their ButtonBehaviour or GUIText,
 * attaching a button callback along the way, plus a flag for one-time initialization.
 */
using UnityEngine;

namespace RalmeBex
{
    class Utils
    {
        /// <summary>
        /// Set by ApplicationInitialize and never cleared afterwards.
        /// </summary>
        private static bool _Inited = false;

        /// <summary>
        /// 替按鈕加上按鈕事件.
        /// </summary>
        public static ButtonBehaviour AddButtonListener(string obj_name, ButtonBehaviour.ButtonEvent func)
        {
            GameObject obj = GameObject.Find(obj_name);
            if (obj != null)
            {
                ButtonBehaviour bb = obj.GetComponent<ButtonBehaviour>();
                // The callback is set only when both the component and func exist, but the
                // component is still returned when func is null.
                if (bb != null && func != null)
                {
                    bb.SetEventCallback(func);
                }
                return bb;
            }
            return null;
        }

        /// <summary>
        /// 產生按鈕 prefab.
        /// </summary>
        /// <param name="prefab_name"> prefab 檔名 </param>
        /// <returns> button behaviour </returns>
        public static ButtonBehaviour InstantiateButtonAndAddListener(string prefab_name, ButtonBehaviour.ButtonEvent func)
        {
            return null;
        }

        /// <summary>
        ///  取得 gui text.
        /// </summary>
        public static GUIText GetGUIText(string obj_name)
        {
            // Returns null when the object is missing or has no GUIText.
            GameObject obj = GameObject.Find(obj_name);
            if (obj != null)
            {
                return obj.GetComponent<GUIText>();
            }
            return null;
        }

        /// <summary>
        /// 遊戲一開始必須呼叫.
        /// </summary>
        public static void ApplicationInitialize()
        {
            // Later calls find the flag already set, so repeated calls change nothing.
            if (!_Inited)
            {
                _Inited = true;
            }
        }
    }
}
