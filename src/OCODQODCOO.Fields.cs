using UnityEngine;
using UnityEditor;

namespace EasyRoads3Dv3Editor
{
    public partial class OCODQODCOO : Editor
    {
        // road, road side object, marker, marker 2, marker side object properties (set in EditorERModularBase.cs)
        public SerializedProperty at, au, av, B1AAA, C1AA0, aw, ax, ay, az, ba, bb, bc, bd, be, bf, B2AAA, C2AA0, bg, bh, bi, bj, bk, bm, bn, bo, bp, bq, B3AAA, C3AA0, bs, bt, bu, bv, bw, bx, bz, ca;
        public SerializedProperty cb, cc, B4AAA, C4AA0, cd, ce, cf, cg, ch, ci, cj, ck, cl, cm, B5AAA, C5AA0, cn, co, cp, cq, cs, ct, cu, cv, cw, cx, B6AAA, C6AA0;
        public SerializedProperty cy, cz, da, db, dc, dd, de, df, dg, dh, B7AAA, C7AA0, di, dj, dk, dl, dm, dn, dp, dq, dr, ds, B8AAA, C8AA0, dt, du, dv, dw, dx, dy, dz, ea, eb, ec, B9AAA, C9AA0, ed, ee, ef, eg;
        public SerializedProperty eh, ei, ej, ek, em, en, BBAAA, CBAA0, eo, ep, eq, er, es, et, eu, ev, ew, ex, BCAAA, CCAA0, ey, ez, fa, fb, fc, fd, fe, ff, fg, fh, BDAAA, CDAA0, fi, fj, fk, fl, fm, fn;
        public SerializedProperty fo, fp, fq, fr, BEAAA, CEAA0, fs, ft, fu, fv, fw, fx, fy, fz;

        private bool updateFlag = false;
        private float updateTime = 0f;
        private Material tmpRoadMat2 = null;
    }
}
