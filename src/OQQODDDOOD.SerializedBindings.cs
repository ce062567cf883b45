/*
 * Binds the inspector's cached SerializedProperty handles to the road being edited, so the
 * editor's drawing code can read and write its settings through Unity serialization. There are
 * several separate layers: a road, up to two markers, a side-object entry on a marker and a
 * road-level side-object entry. SetSerializedRoad is the main entry point. It first refreshes the
 * marker layer through SetSerializedMarker, which then refreshes the marker side-object layer
 * through SetSerializedSOMarker, and finally rebuilds the road layer. Each layer is held in its
 * own SerializedObject field and may be null when its source index is out of range, so readers
 * must null-check it. The two shape-node setters index arrays cached by the marker and side-object
 * setters, so they only mean anything after those have run for the same selection.
 */
namespace EasyRoads3Dv3Editor
{
    using EasyRoads3Dv3;
    using System;
    using UnityEditor;
    using UnityEngine;

    public partial class OQQODDDOOD : Editor
    {
        /// <summary>
        /// A null road clears the road and marker layers but leaves m_serERSOMarker and m_serSORoad
        /// as they were. Otherwise the marker layer is settled first and the road layer second. For
        /// example, with three markers, index 2 binds the third marker, while index 3 or -1 clears
        /// both marker-level layers.
        /// </summary>
        public void SetSerializedRoad(ERModularRoad roadScr, int index)
        {
            if (roadScr == null)
            {
                this.m_SerRoad = null;
                this.m_SerMarker = null;
            }
            else
            {
                // This repeats the bounds check inside SetSerializedMarker so that the else branch
                // can also null m_serERSOMarker. SetSerializedMarker itself never clears anything
                // on a bad index.
                if ((roadScr.markersExt.Count > index) && (index >= 0))
                {
                    this.SetSerializedMarker(roadScr, index);
                }
                else
                {
                    // The side-object handles belong to a marker, so they are dropped along with
                    // it. Drawing code must then see both fields as null.
                    this.m_SerMarker = null;
                    this.m_serERSOMarker = null;
                }
                if (roadScr != null)
                {
                    // The scr.selectedRoadRoadType field is refreshed from scr.roadTypes and this
                    // road's roadType before any property is bound.
                    this.scr.selectedRoadRoadType = ERRoadTypes.SetRoadType(this.scr.roadTypes, roadScr.roadType);
                    // A fresh SerializedObject is built on every call, so every handle below is
                    // rebound to it and none from a previously selected road stays in use.
                    // FindProperty returns null for a name that matches no serialized field, so a
                    // renamed field leaves its handle null instead of throwing.
                    this.m_SerRoad = new SerializedObject(roadScr);
                    this.av = this.m_SerRoad.FindProperty("roadName");
                    this.aw = this.m_SerRoad.FindProperty("locked");
                    this.B1AAA = this.m_SerRoad.FindProperty("roadWidth");
                    this.C1AA1 = this.m_SerRoad.FindProperty("subSegments");
                    this.ax = this.m_SerRoad.FindProperty("faceDistance");
                    this.ay = this.m_SerRoad.FindProperty("angleTreshold");
                    this.az = this.m_SerRoad.FindProperty("followTerrainContours");
                    this.ba = this.m_SerRoad.FindProperty("terrainContoursOffset");
                    this.bb = this.m_SerRoad.FindProperty("uvTiling");
                    this.bc = this.m_SerRoad.FindProperty("flipNormals");
                    this.bd = this.m_SerRoad.FindProperty("roadMaterial");
                    this.be = this.m_SerRoad.FindProperty("roadMaterials");
                    this.bf = this.m_SerRoad.FindProperty("closedTrack");
                    this.bg = this.m_SerRoad.FindProperty("terrainDeformation");
                    this.B2AAA = this.m_SerRoad.FindProperty("castShadow");
                    this.C2AA1 = this.m_SerRoad.FindProperty("splatMapActive");
                    this.bh = this.m_SerRoad.FindProperty("splatIndex");
                    this.bi = this.m_SerRoad.FindProperty("expandLevel");
                    this.bj = this.m_SerRoad.FindProperty("smoothLevel");
                    this.bk = this.m_SerRoad.FindProperty("splatOpacity");
                    this.bm = this.m_SerRoad.FindProperty("splinePos");
                    this.bn = this.m_SerRoad.FindProperty("camHeight");
                    this.bo = this.m_SerRoad.FindProperty("fadeInDistance");
                    this.bp = this.m_SerRoad.FindProperty("fadeOutDistance");
                    this.bq = this.m_SerRoad.FindProperty("selectedSO");
                    this.bs = this.m_SerRoad.FindProperty("randomnessFlag");
                    this.B3AAA = this.m_SerRoad.FindProperty("randomnessMarkerFlag");
                    this.C3AA1 = this.m_SerRoad.FindProperty("randomYPosition");
                    this.bt = this.m_SerRoad.FindProperty("randomMinYPosition");
                    this.bu = this.m_SerRoad.FindProperty("randomMaxYPosition");
                    this.bv = this.m_SerRoad.FindProperty("minRandomYPositionDistance");
                    this.bw = this.m_SerRoad.FindProperty("maxRandomYPositionDistance");
                    this.bx = this.m_SerRoad.FindProperty("randomMinRotation");
                    this.bz = this.m_SerRoad.FindProperty("randomMaxRotation");
                    this.ca = this.m_SerRoad.FindProperty("minRandomRotationDistance");
                    this.cb = this.m_SerRoad.FindProperty("maxRandomRotationDistance");
                    this.cc = this.m_SerRoad.FindProperty("uv4Type");
                    this.cd = this.m_SerRoad.FindProperty("detailDistance");
                }
                else
                {
                    this.m_SerRoad = null;
                }
            }
        }

        /// <summary>
        /// Points dy at one element of dx, the marker's "roadShape" array bound in
        /// SetSerializedMarker. The range check uses the live roadShape list of marker
        /// scr.OCCDCQCOQC on scr.OCQDDODOQO, not the serialized array, so both must describe the
        /// same marker. For example, with 4 shape nodes, selectedMarkerNode 3 binds the last node,
        /// while 4 or -1 leaves dy unchanged.
        /// </summary>
        public void SetSerializedMarkerShapeNode()
        {
            if ((this.scr.selectedMarkerNode >= 0) && (this.scr.selectedMarkerNode < this.scr.OCQDDODOQO.markersExt[this.scr.OCCDCQCOQC].roadShape.Count))
            {
                // GetArrayElementAtIndex works on dx as last serialized, so pending edits to the
                // list that are not yet reflected there can make the two counts differ.
                this.dy = this.dx.GetArrayElementAtIndex(this.scr.selectedMarkerNode);
            }
        }

        /// <summary>
        /// Works like SetSerializedMarkerShapeNode, but for nodes of the marker's side-object
        /// entry. The bound comes from soData[selectedSO].nodeList of the selected marker, and ga
        /// is taken from fz, the "nodeList" array cached by SetSerializedSOMarker. An index out of
        /// range leaves ga unchanged.
        /// </summary>
        public void SetSerializedMarkerSOShapeNode()
        {
            if ((this.scr.selectedMarkerSONode >= 0) && (this.scr.selectedMarkerSONode < this.scr.OCQDDODOQO.markersExt[this.scr.OCCDCQCOQC].soData[this.scr.OCQDDODOQO.selectedSO].nodeList.Count))
            {
                this.ga = this.fz.GetArrayElementAtIndex(this.scr.selectedMarkerSONode);
            }
        }

        /// <summary>
        /// Binds the primary marker layer to markersExt[index]. An invalid index does nothing at
        /// all, so the previous m_SerMarker and its handles remain; SetSerializedRoad does the
        /// clearing in that case.
        /// </summary>
        public void SetSerializedMarker(ERModularRoad roadScr, int index)
        {
            if ((roadScr.markersExt.Count > index) && (index >= 0))
            {
                // Each marker is a separate serialized object, so edits through these handles are
                // written to the marker and not to the road.
                this.m_SerMarker = new SerializedObject(roadScr.markersExt[index]);
                this.db = this.m_SerMarker.FindProperty("position");
                this.dc = this.m_SerMarker.FindProperty("rotation");
                this.dd = this.m_SerMarker.FindProperty("rotationCenter");
                this.de = this.m_SerMarker.FindProperty("controlType");
                this.df = this.m_SerMarker.FindProperty("splineStrength");
                this.dg = this.m_SerMarker.FindProperty("leftIndent");
                this.dh = this.m_SerMarker.FindProperty("leftIndentAlignment");
                this.di = this.m_SerMarker.FindProperty("rightIndent");
                this.B7AAA = this.m_SerMarker.FindProperty("rightIndentAlignment");
                this.C7AA1 = this.m_SerMarker.FindProperty("leftSurrounding");
                this.dj = this.m_SerMarker.FindProperty("rightSurrounding");
                this.dk = this.m_SerMarker.FindProperty("followTerrainContours");
                this.dl = this.m_SerMarker.FindProperty("bridgeObject");
                this.dm = this.m_SerMarker.FindProperty("bridgeStartLevelDistance");
                this.dn = this.m_SerMarker.FindProperty("bridgeEndLevelDistance");
                this.dp = this.m_SerMarker.FindProperty("attachExit");
                this.dq = this.m_SerMarker.FindProperty("exitType");
                this.dr = this.m_SerMarker.FindProperty("exitRoadType");
                this.ds = this.m_SerMarker.FindProperty("exitGeometryType");
                this.dt = this.m_SerMarker.FindProperty("startExitOffset");
                this.B8AAA = this.m_SerMarker.FindProperty("startExitOffset");
                this.C8AA1 = this.m_SerMarker.FindProperty("extrusionDistance");
                this.du = this.m_SerMarker.FindProperty("fixedDistance");
                this.dv = this.m_SerMarker.FindProperty("connectionAngle");
                this.dw = this.m_SerMarker.FindProperty("connectionRadius");
                // dx caches the "roadShape" array so that SetSerializedMarkerShapeNode can later
                // select a single node from it.
                this.dx = this.m_SerMarker.FindProperty("roadShape");
                this.dz = this.m_SerMarker.FindProperty("randomnessFlag");
                this.ea = this.m_SerMarker.FindProperty("randomYPosition");
                this.eb = this.m_SerMarker.FindProperty("randomMinYPosition");
                this.ec = this.m_SerMarker.FindProperty("randomMaxYPosition");
                this.ed = this.m_SerMarker.FindProperty("minRandomYPositionDistance");
                this.B9AAA = this.m_SerMarker.FindProperty("maxRandomYPositionDistance");
                this.C9AA1 = this.m_SerMarker.FindProperty("randomMinRotation");
                this.ee = this.m_SerMarker.FindProperty("randomMaxRotation");
                this.ef = this.m_SerMarker.FindProperty("minRandomRotationDistance");
                this.eg = this.m_SerMarker.FindProperty("maxRandomRotationDistance");
                this.eh = this.m_SerMarker.FindProperty("customColor");
                this.ei = this.m_SerMarker.FindProperty("roadShapeDistanceMin");
                this.ej = this.m_SerMarker.FindProperty("roadShapeDistanceMax");
                // Runs last so that the side-object layer always follows the marker just bound. It
                // uses the road's current selectedSO, which the call may write back or reset to 0.
                this.SetSerializedSOMarker(roadScr, index, roadScr.selectedSO);
            }
        }

        /// <summary>
        /// Binds a second, independent marker into m_SerMarker2 with its own set of handles, so two
        /// markers can be edited side by side. Unlike SetSerializedMarker, it does not touch any
        /// side-object layer. An invalid index leaves the previous binding in place.
        /// </summary>
        public void SetSerializedMarker2(ERModularRoad roadScr, int index)
        {
            if ((roadScr.markersExt.Count > index) && (index >= 0))
            {
                this.m_SerMarker2 = new SerializedObject(roadScr.markersExt[index]);
                this.ek = this.m_SerMarker2.FindProperty("position");
                this.em = this.m_SerMarker2.FindProperty("rotation");
                this.en = this.m_SerMarker2.FindProperty("rotationCenter");
                this.eo = this.m_SerMarker2.FindProperty("controlType");
                this.BBAAA = this.m_SerMarker2.FindProperty("splineStrength");
                this.CBAA1 = this.m_SerMarker2.FindProperty("leftIndent");
                this.ep = this.m_SerMarker2.FindProperty("leftIndentAlignment");
                this.eq = this.m_SerMarker2.FindProperty("rightIndent");
                this.er = this.m_SerMarker2.FindProperty("rightIndentAlignment");
                this.es = this.m_SerMarker2.FindProperty("leftSurrounding");
                this.et = this.m_SerMarker2.FindProperty("rightSurrounding");
                this.eu = this.m_SerMarker2.FindProperty("followTerrainContours");
                this.ev = this.m_SerMarker2.FindProperty("bridgeObject");
                this.ew = this.m_SerMarker2.FindProperty("bridgeStartLevelDistance");
                this.ex = this.m_SerMarker2.FindProperty("bridgeEndLevelDistance");
                this.ey = this.m_SerMarker2.FindProperty("exitType");
                this.BCAAA = this.m_SerMarker2.FindProperty("exitRoadType");
                this.CCAA1 = this.m_SerMarker2.FindProperty("exitGeometryType");
                this.ez = this.m_SerMarker2.FindProperty("startExitOffset");
                this.fa = this.m_SerMarker2.FindProperty("startExitOffset");
                this.fb = this.m_SerMarker2.FindProperty("extrusionDistance");
                this.fc = this.m_SerMarker2.FindProperty("fixedDistance");
                this.fd = this.m_SerMarker2.FindProperty("connectionAngle");
                this.fe = this.m_SerMarker2.FindProperty("connectionRadius");
                this.ff = this.m_SerMarker2.FindProperty("roadShape");
                this.fg = this.m_SerMarker2.FindProperty("randomnessFlag");
                this.fh = this.m_SerMarker2.FindProperty("randomYPosition");
                this.fi = this.m_SerMarker2.FindProperty("randomMinYPosition");
                this.BDAAA = this.m_SerMarker2.FindProperty("randomMaxYPosition");
                this.CDAA1 = this.m_SerMarker2.FindProperty("minRandomYPositionDistance");
                this.fj = this.m_SerMarker2.FindProperty("maxRandomYPositionDistance");
                this.fk = this.m_SerMarker2.FindProperty("randomMinRotation");
                this.fl = this.m_SerMarker2.FindProperty("randomMaxRotation");
                this.fm = this.m_SerMarker2.FindProperty("minRandomRotationDistance");
                this.fn = this.m_SerMarker2.FindProperty("maxRandomRotationDistance");
                this.fo = this.m_SerMarker2.FindProperty("customColor");
                this.fp = this.m_SerMarker2.FindProperty("roadShapeDistanceMin");
                this.fq = this.m_SerMarker2.FindProperty("roadShapeDistanceMax");
            }
        }

        /// <summary>
        /// Writes soIndex into the road's selectedSO before any validation, so the road's selection
        /// changes even when binding fails. Every failing path then resets it to 0. The marker
        /// index is not checked here, so the caller must pass a valid one, as SetSerializedMarker
        /// does. For example, with two entries, soIndex 2 clears the layer and sets selectedSO to
        /// 0, and soIndex 1 pointing at a null entry also sets selectedSO to 0.
        /// </summary>
        public void SetSerializedSOMarker(ERModularRoad roadScr, int index, int soIndex)
        {
            roadScr.selectedSO = soIndex;
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if (roadScr.markersExt[index].soData.Count > soIndex)
                {
                    if (roadScr.markersExt[index].soData[soIndex] != null)
                    {
                        // Only a non-null entry in range reaches this line, so every handle below
                        // always belongs to the chosen side-object entry.
                        this.m_serERSOMarker = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);
                        this.fr = this.m_serERSOMarker.FindProperty("active");
                        this.fs = this.m_serERSOMarker.FindProperty("startOffset");
                        this.BEAAA = this.m_serERSOMarker.FindProperty("startOffsetActive");
                        this.CEAA1 = this.m_serERSOMarker.FindProperty("endOffset");
                        this.ft = this.m_serERSOMarker.FindProperty("endOffsetActive");
                        this.fu = this.m_serERSOMarker.FindProperty("splineActive");
                        this.fv = this.m_serERSOMarker.FindProperty("sidewaysDistance");
                        this.fw = this.m_serERSOMarker.FindProperty("rotationAngle");
                        this.fx = this.m_serERSOMarker.FindProperty("rotationDistance");
                        this.fy = this.m_serERSOMarker.FindProperty("rotationCenter");
                        // fz caches the "nodeList" array that SetSerializedMarkerSOShapeNode
                        // indexes into.
                        this.fz = this.m_serERSOMarker.FindProperty("nodeList");
                        this.gb = this.m_serERSOMarker.FindProperty("shapeTransitionType");
                    }
                    else
                    {
                        // On a null entry, every item of the list is written to the log and the
                        // selection is reset to 0. m_serERSOMarker is cleared on this path.
                        this.m_serERSOMarker = null;
                        for (int i = 0; i < roadScr.markersExt[index].soData.Count; i++)
                        {
                            Debug.Log("so: " + roadScr.markersExt[index].soData[i]);
                        }
                        roadScr.selectedSO = 0;
                    }
                }
                else
                {
                    this.m_serERSOMarker = null;
                    roadScr.selectedSO = 0;
                }
            }
            else
            {
                this.m_serERSOMarker = null;
                roadScr.selectedSO = 0;
            }
        }

        /// <summary>
        /// Provides a lighter second side-object binding into m_serERSOMarker2 that exposes only
        /// the "active" handle. It never writes selectedSO. The field is cleared when the marker
        /// has no side-object entries or when the road's selectedSO is past the end of the list.
        /// </summary>
        public void SetSerializedSOMarker2(ERModularRoad roadScr, int index, int soIndex)
        {
            if (roadScr.markersExt[index].soData.Count > 0)
            {
                if ((roadScr.markersExt[index].soData.Count > roadScr.selectedSO) && (roadScr.markersExt[index].soData.Count > soIndex))
                {
                    // The entry bound here is soData[soIndex], whatever the road's selectedSO
                    // holds.
                    this.m_serERSOMarker2 = new SerializedObject(roadScr.markersExt[index].soData[soIndex]);
                    this.gc = this.m_serERSOMarker2.FindProperty("active");
                }
                else
                {
                    this.m_serERSOMarker2 = null;
                }
            }
            else
            {
                this.m_serERSOMarker2 = null;
            }
        }

        /// <summary>
        /// Binds the road-level side-object settings into m_serSORoad. With roadFlag true, the
        /// soDataExt argument is replaced by scr.OCQDDODOQO.soDataExt[index]. With roadFlag false,
        /// the given soDataExt is bound as passed and index is ignored.
        /// </summary>
        public void SetSerializedRoadSO(int index, bool roadFlag, ERSORoadExt soDataExt)
        {
            if (roadFlag)
            {
                // If scr.OCQDDODOQO is null or its soDataExt list is empty, the method returns
                // early. It then builds no new SerializedObject and keeps the previous m_serSORoad
                // and handles.
                if (this.scr.OCQDDODOQO != null)
                {
                    if (this.scr.OCQDDODOQO.soDataExt.Count > 0)
                    {
                        soDataExt = this.scr.OCQDDODOQO.soDataExt[index];
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // Like the other setters, a new SerializedObject is created each time and all handles
            // below are rebound to it. This keeps any handle from pointing at an entry selected
            // earlier.
            this.m_serSORoad = new SerializedObject(soDataExt);
            this.B4AAA = this.m_serSORoad.FindProperty("active");
            this.C4AA1 = this.m_serSORoad.FindProperty("toggleActive");
            this.ce = this.m_serSORoad.FindProperty("xPosition");
            this.cf = this.m_serSORoad.FindProperty("yPosition");
            this.cg = this.m_serSORoad.FindProperty("randomRotation");
            this.ch = this.m_serSORoad.FindProperty("randomMinRotation");
            this.ci = this.m_serSORoad.FindProperty("randomMaxRotation");
            this.cj = this.m_serSORoad.FindProperty("minRandomRotationDistance");
            this.ck = this.m_serSORoad.FindProperty("maxRandomRotationDistance");
            this.cl = this.m_serSORoad.FindProperty("xPosChange");
            this.cm = this.m_serSORoad.FindProperty("yPosChange");
            this.cn = this.m_serSORoad.FindProperty("rotationAngleChange");
            this.B5AAA = this.m_serSORoad.FindProperty("rotationDistanceChange");
            this.C5AA1 = this.m_serSORoad.FindProperty("lockRandomRotations");
            this.co = this.m_serSORoad.FindProperty("randomXPositionChange");
            this.cp = this.m_serSORoad.FindProperty("xPositionDistanceChange");
            this.cq = this.m_serSORoad.FindProperty("randomXPosition");
            this.cs = this.m_serSORoad.FindProperty("randomMinXPosition");
            this.ct = this.m_serSORoad.FindProperty("randomMaxXPosition");
            this.cu = this.m_serSORoad.FindProperty("minRandomXPositionDistance");
            this.cv = this.m_serSORoad.FindProperty("maxRandomXPositionDistance");
            this.cw = this.m_serSORoad.FindProperty("randomYPositionChange");
            this.cx = this.m_serSORoad.FindProperty("yPositionDistanceChange");
            this.cy = this.m_serSORoad.FindProperty("randomYPosition");
            this.B6AAA = this.m_serSORoad.FindProperty("randomMinYPosition");
            this.C6AA1 = this.m_serSORoad.FindProperty("randomMaxYPosition");
            this.cz = this.m_serSORoad.FindProperty("minRandomYPositionDistance");
            this.da = this.m_serSORoad.FindProperty("maxRandomYPositionDistance");
        }
    }
}
