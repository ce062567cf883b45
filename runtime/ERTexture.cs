using System;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // Layout info of a road texture: the road width it covers and its edge offsets (0..1 across).
    [Serializable]
    public class ERTexture
    {
        public Texture texture;
        public float roadWidth = 6f;
        public float leftOffset;
        public float rightOffset;
        public float leftInnerOffset;
        public float rightInnerOffset;

        public ERTexture()
        {
        }

        public ERTexture(Texture tex, float width, float left, float right, float leftInner, float rightInner)
        {
            texture = tex;
            roadWidth = width;
            leftOffset = left;
            rightOffset = right;
            leftInnerOffset = leftInner;
            rightInnerOffset = rightInner;
        }

        // the log entry for the material's main texture, null if none
        public static ERTexture GetERTexture(Material mat)
        {
            if (mat == null || mat.mainTexture == null) return null;
            GameObject go = Resources.Load("ERSideObjectsLog") as GameObject;
            if (go == null) return null;
            ERSideObjectLog log = go.GetComponent<ERSideObjectLog>();
            if (log == null) return null;
            foreach (ERTexture t in log.textureData)
            {
                if (t != null && t.texture == mat.mainTexture) return t;
            }
            return null;
        }
    }
}
