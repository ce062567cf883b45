/*
 * Custom Unity inspector for ERModularBase components, holding serialized-object and
 * serialized-property handles plus a block of static fields that every instance of this inspector
 * shares. Teardown is split across two Unity callbacks. OnDisable detaches the undo/redo handler.
 * OnDestroy drops m_SerSOObj, runs two helpers on the inspected component only when it lives in a
 * scene rather than as an asset, clears the shared ERPrefabEditor.roadMaterials and shows the
 * editor's transform tools again. OnSceneLoaded passes a local flag by reference into a method on
 * the inspected component, so scr must already be set when it runs.
 */
using EasyRoads3Dv3;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EasyRoads3Dv3Editor
{
	[CustomEditor(typeof(ERModularBase))]
	public partial class ODQQCOQDQD : Editor
	{
		/// <summary>
		/// Public, so other code can read or replace it; OnDestroy leaves this one untouched.
		/// </summary>
		public SerializedObject m_SerObj;

		/// <summary>
		/// The only SerializedObject field that OnDestroy resets to null, so it never outlives the
		/// inspector.
		/// </summary>
		public SerializedObject m_SerSOObj;

		public SerializedObject m_SerRoad;

		public SerializedObject m_SerMarker;

		public SerializedObject m_SerMarker2;

		public SerializedObject m_serERSOMarker;

		public SerializedObject mOther_serERSOMarker;

		public SerializedObject m_serERSOMarker2;

		public SerializedObject mOther_serERSOMarker2;

		/// <summary>
		/// Static, so one handle is shared by every inspector instance; a later instance sees
		/// whatever an earlier one left here, since OnDestroy does not reset it.
		/// </summary>
		public static SerializedObject m_serSORoad;

		private SerializedProperty ᙃ;

		private SerializedProperty ᙄ;

		/// <summary>
		/// Public property handle, readable from outside unlike most handles below.
		/// </summary>
		public SerializedProperty m_toolbarInt;

		private SerializedProperty ᙅ;

		private SerializedProperty at;

		private SerializedProperty au;

		private SerializedProperty av;

		private SerializedProperty aw;

		private SerializedProperty ax;

		private SerializedProperty ay;

		private SerializedProperty BAAAA;

		private SerializedProperty CAAA0;

		private SerializedProperty az;

		private SerializedProperty ba;

		private SerializedProperty bb;

		private SerializedProperty bc;

		private SerializedProperty bd;

		private SerializedProperty be;

		private SerializedProperty bf;

		private SerializedProperty bg;

		private SerializedProperty bh;

		private SerializedProperty bi;

		private SerializedProperty B0AAA;

		private SerializedProperty C0AA0;

		private SerializedProperty bj;

		private SerializedProperty bk;

		private SerializedProperty bm;

		private SerializedProperty bn;

		private SerializedProperty bo;

		private SerializedProperty bp;

		private SerializedProperty bq;

		private SerializedProperty bs;

		public SerializedProperty m_soCategoryInt;

		private SerializedProperty bt;

		public SerializedProperty r_locked;

		private SerializedProperty bu;

		private SerializedProperty B1AAA;

		private SerializedProperty C1AA0;

		private SerializedProperty bv;

		private SerializedProperty bw;

		private SerializedProperty bx;

		private SerializedProperty bz;

		private SerializedProperty ca;

		private SerializedProperty cb;

		private SerializedProperty cc;

		private SerializedProperty cd;

		private SerializedProperty ce;

		private SerializedProperty cf;

		private SerializedProperty B2AAA;

		private SerializedProperty C2AA0;

		private SerializedProperty cg;

		private SerializedProperty ch;

		private SerializedProperty ci;

		private SerializedProperty cj;

		private SerializedProperty ck;

		private SerializedProperty cl;

		private SerializedProperty cm;

		private SerializedProperty cn;

		private SerializedProperty co;

		private SerializedProperty cp;

		private SerializedProperty B3AAA;

		private SerializedProperty C3AA0;

		private SerializedProperty cq;

		private SerializedProperty cs;

		private SerializedProperty ct;

		private SerializedProperty cu;

		private SerializedProperty cv;

		private SerializedProperty cw;

		private SerializedProperty cx;

		private SerializedProperty cy;

		private SerializedProperty cz;

		private SerializedProperty da;

		private SerializedProperty B4AAA;

		private SerializedProperty C4AA0;

		private SerializedProperty db;

		private SerializedProperty dc;

		private SerializedProperty dd;

		private SerializedProperty de;

		private SerializedProperty df;

		private SerializedProperty dg;

		private SerializedProperty dh;

		private SerializedProperty di;

		private SerializedProperty dj;

		private SerializedProperty dk;

		private SerializedProperty B5AAA;

		private SerializedProperty C5AA0;

		private SerializedProperty dl;

		private SerializedProperty dm;

		private SerializedProperty dn;

		private SerializedProperty dp;

		private SerializedProperty dq;

		private SerializedProperty dr;

		private SerializedProperty ds;

		private SerializedProperty dt;

		private SerializedProperty du;

		private SerializedProperty dv;

		private SerializedProperty B6AAA;

		private SerializedProperty C6AA0;

		private SerializedProperty dw;

		private SerializedProperty dx;

		/// <summary>
		/// From here through C9AA0 the property handles are static, shared across all instances of
		/// this inspector rather than held per inspected object.
		/// </summary>
		private static SerializedProperty dy;

		private static SerializedProperty dz;

		private static SerializedProperty ea;

		private static SerializedProperty eb;

		private static SerializedProperty ec;

		private static SerializedProperty ed;

		private static SerializedProperty ee;

		private static SerializedProperty ef;

		private static SerializedProperty B7AAA;

		private static SerializedProperty C7AA0;

		private static SerializedProperty eg;

		private static SerializedProperty eh;

		private static SerializedProperty ei;

		private static SerializedProperty ej;

		private static SerializedProperty ek;

		private static SerializedProperty em;

		private static SerializedProperty en;

		private static SerializedProperty eo;

		private static SerializedProperty ep;

		private static SerializedProperty eq;

		private static SerializedProperty B8AAA;

		private static SerializedProperty C8AA0;

		private static SerializedProperty er;

		private static SerializedProperty es;

		private static SerializedProperty et;

		private static SerializedProperty eu;

		private static SerializedProperty ev;

		private static SerializedProperty ew;

		private static SerializedProperty ex;

		private static SerializedProperty ey;

		private static SerializedProperty ez;

		private static SerializedProperty fa;

		private static SerializedProperty B9AAA;

		private static SerializedProperty C9AA0;

		private SerializedProperty fb;

		private SerializedProperty fc;

		private SerializedProperty fd;

		private SerializedProperty fe;

		private SerializedProperty ff;

		private SerializedProperty fg;

		private SerializedProperty fh;

		private SerializedProperty fi;

		private SerializedProperty fj;

		private SerializedProperty fk;

		private SerializedProperty BBAAA;

		private SerializedProperty CBAA0;

		private SerializedProperty fl;

		private SerializedProperty fm;

		private SerializedProperty fn;

		private SerializedProperty fo;

		private SerializedProperty fp;

		private SerializedProperty fq;

		private SerializedProperty fr;

		private SerializedProperty fs;

		private SerializedProperty ft;

		private SerializedProperty fu;

		private SerializedProperty BCAAA;

		private SerializedProperty CCAA0;

		private SerializedProperty fv;

		private SerializedProperty fw;

		private SerializedProperty fx;

		private SerializedProperty fy;

		private SerializedProperty fz;

		private SerializedProperty ga;

		private SerializedProperty gb;

		private SerializedProperty gc;

		private SerializedProperty gd;

		private SerializedProperty ge;

		private SerializedProperty BDAAA;

		private SerializedProperty CDAA0;

		private SerializedProperty gf;

		private SerializedProperty gg;

		private SerializedProperty gh;

		private SerializedProperty gi;

		private SerializedProperty gj;

		private SerializedProperty gk;

		private SerializedProperty gl;

		private SerializedProperty gm;

		private SerializedProperty gn;

		private SerializedProperty gp;

		private SerializedProperty BEAAA;

		private SerializedProperty CEAA0;

		private SerializedProperty gq;

		private SerializedProperty gr;

		private SerializedProperty gs;

		private SerializedProperty gt;

		private SerializedProperty gu;

		private SerializedProperty gv;

		private SerializedProperty gw;

		private SerializedProperty gx;

		private SerializedProperty gy;

		private SerializedProperty gz;

		private SerializedProperty BFAAA;

		private SerializedProperty CFAA0;

		private SerializedProperty ha;

		private SerializedProperty hb;

		private SerializedProperty hc;

		private SerializedProperty hd;

		private SerializedProperty he;

		private SerializedProperty hf;

		private SerializedProperty hg;

		private SerializedProperty hh;

		private SerializedProperty hi;

		private SerializedProperty hj;

		private SerializedProperty BGAAA;

		private SerializedProperty CGAA0;

		private SerializedProperty hk;

		private SerializedProperty hl;

		private SerializedProperty hm;

		private SerializedProperty hn;

		private SerializedProperty ho;

		private SerializedProperty hp;

		private SerializedProperty hq;

		private SerializedProperty hr;

		private SerializedProperty hs;

		private SerializedProperty ht;

		private SerializedProperty BHAAA;

		private SerializedProperty CHAA0;

		private SerializedProperty hu;

		private SerializedProperty hv;

		private SerializedProperty hw;

		private SerializedProperty hx;

		private SerializedProperty hy;

		private SerializedProperty hz;

		private SerializedProperty ia;

		private SerializedProperty ib;

		private SerializedProperty ic;

		private SerializedProperty ie;

		private SerializedProperty BA0AA;

		private SerializedProperty CA0A0;

		private SerializedProperty ig;

		private SerializedProperty ih;

		private SerializedProperty ii;

		private SerializedProperty ij;

		private SerializedProperty ik;

		private SerializedProperty il;

		private SerializedProperty im;

		private SerializedProperty io;

		private SerializedProperty ip;

		private SerializedProperty iq;

		private SerializedProperty B00AA;

		private SerializedProperty C00A0;

		private SerializedProperty ir;

		private SerializedProperty it;

		/// <summary>
		/// The inspected component; OnDestroy checks it for null, but OnSceneLoaded calls into it
		/// without a check, so it must be assigned before that callback runs.
		/// </summary>
		public ERModularBase scr;

		public int tmpToolbarInt;

		public int tempToolbarInt;

		/// <summary>
		/// Static road references shared by every inspector instance; none of them is cleared in
		/// OnDestroy.
		/// </summary>
		public static ERModularRoad newRoadScript;

		public static ERModularRoad soRoad;

		public static float leftTopViewPort;

		public static float rightTopViewPort;

		public static float rightBottomViewPort;

		public static float leftBottomViewPort;

		/// <summary>
		/// Static, unlike ODOOQODDCD below, which is per instance.
		/// </summary>
		public static ERModularRoad OOCCODCCQD;

		public GameObject ODOOQODDCD;

		public static ERModularRoad OQQCDQDDCO;

		public static GameObject OQDOODDQCQ;

		public static ERCrossings OQDOODDQCQCrossingsScript;

		private static ERCrossingPrefabs iz;

		private static float ja;

		private static Vector3 jb;

		private Vector3 jq;

		/// <summary>
		/// Static textures persist across inspector instances.
		/// </summary>
		public static Texture2D tex;

		public static Texture2D soTex;

		public GUIStyle lockedstyle;

		public bool terrainDeformation;

		public bool castShadows;

		private Material ko;

		/// <summary>
		/// Per-instance material array, separate from the static ERPrefabEditor.roadMaterials that
		/// OnDestroy sets to null.
		/// </summary>
		public Material[] roadMaterials;

		private PhysicMaterial kp;

		private bool ld;

		public static Texture2D ODCOQODCOD;

		public static GameObject OODQODQOQD;

		public static Vector3 camPos;

		/// <summary>
		/// These static counters keep their values after an inspector is destroyed, because no
		/// teardown code shown here resets them.
		/// </summary>
		public static int OQQQODQOQD;

		public static int OQCOODCOCC;

		public static int OOOQDCCDDC;

		public static int OCQCCOODCC;

		public static int OCODCOQCQO;

		/// <summary>
		/// Static positions are shared by all inspector instances and survive OnDestroy, so a new
		/// inspector starts with whatever the last one left.
		/// </summary>
		public static Vector3 targetSnapPos;

		public static Vector2 mousePositionStart;

		/// <summary>
		/// Unity calls this when the inspector itself is destroyed, e.g. when selection moves away;
		/// the steps only release or reset editor-side state and touch the component through the
		/// two helpers.
		/// </summary>
		public void OnDestroy()
		{
			this.m_SerSOObj = null;
			// EditorUtility.IsPersistent is true for objects stored on disk as assets, such as
			// prefab assets, so the two helpers run only for a component on a scene object; the
			// null check comes first because the target may already be gone.
			if (this.scr != null && !EditorUtility.IsPersistent(this.scr.gameObject))
			{
				// The helpers run in this order, and each receives the same component.
				bool firstResult = OQDDDQQCCO.OCCCDCCOOC(this.scr);
				bool secondResult = OQCOQQQODD.OOCQDOQDQC(this.scr);
			}
			// Clears the static material list on ERPrefabEditor, so whatever reads it next sees
			// null rather than materials from this inspector.
			ERPrefabEditor.roadMaterials = null;
			// Restores Unity's built-in move/rotate/scale handles in the scene view; if it stayed
			// true the handles would remain hidden after this inspector is gone.
			Tools.hidden = false;
		}

		private void OnSceneUnloaded(Scene scene, bool removingScene)
		{
		}

		private void OnApplicationQuit()
		{
		}

		/// <summary>
		/// Runs before OnDestroy whenever the inspector is disabled, so undo/redo stops reaching
		/// this instance as soon as it is no longer active.
		/// </summary>
		private void OnDisable()
		{
			// Delegate.Remove matches by target and method, so this newly built delegate still
			// removes the subscription made for this instance; if none is present the invocation
			// list comes back unchanged.
			Undo.undoRedoPerformed = (Undo.UndoRedoCallback)Delegate.Remove(Undo.undoRedoPerformed, new Undo.UndoRedoCallback(this.ERUndoRedoCallback));
		}

		private void OnSceneLoaded()
		{
			// Starts false and goes in by reference, so the called method may overwrite it.
			bool flag = false;
			this.scr.OCCQDDOCDC(ref flag);
		}
	}
}
