/*
 * Holds one static scene GUI entry point whose body is empty, so calling it does nothing.
 */
using UnityEngine;
using UnityEditor;
using System;
using Object = UnityEngine.Object;

namespace EasyRoads3Dv3Editor
{
    public class ERSceneGUI : MonoBehaviour
    {
        public static void ODCCCCCODD(EasyRoads3Dv3.ERModularBase scr, OCODQODCOO eScr)
        {
        }
    }
}
