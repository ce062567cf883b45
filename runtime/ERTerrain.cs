using System;
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a tree the network added to the terrain (so it can be removed again)
    [Serializable]
    public class ERTreeInstance
    {
        public Vector3 position;
        public int prototypeIndex;
        public float widthScale = 1f;
        public float heightScale = 1f;
        public float rotation;

        public ERTreeInstance() { }
        public ERTreeInstance(TreeInstance t)
        {
            position = t.position;
            prototypeIndex = t.prototypeIndex;
            widthScale = t.widthScale;
            heightScale = t.heightScale;
            rotation = t.rotation;
        }
    }

    // sits on every terrain the network works on: what has been backed up / changed
    public class ERTerrain : MonoBehaviour
    {
        public TerrainData terrain;
        public bool heightmapFlag;
        public bool splatmapFlag;
        public bool treeFlag;
        public bool detailFlag;
        public bool backupFlagNotification;
        public List<ERTreeInstance> addedTrees = new List<ERTreeInstance>();
    }
}
