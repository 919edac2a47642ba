/*
 * Reads the binary form of a shape into an Fsfile. Each public reader gets the offset of one
 * block's content, fills one part of the Fsfile and returns where that block ends, so its caller
 * can move on to the next sibling. All of them walk the block tree through three helpers: tresc
 * skips a block's header and label, koniec jumps past the whole block, and lista turns a counted
 * list into the content offsets of its children. odczytajloddc copies each vertex out of the
 * points, normals and uv points arrays, so those must be read before it.
 */
using System;

namespace WindowsFormsApplication10
{
    /// <summary>
    /// Binary twin of FsfileX. A block is a 16-bit token, 16-bit flags, a 32-bit length of what
    /// follows, a label (a length byte and that many UTF-16 characters), then its content. Each
    /// reader starts at its block's content and returns where that block ends.
    /// </summary>
    public static class FsfileC
    {
        /// <summary>
        /// Steps over sibling blocks from ibufor until one holds token, and returns where its
        /// content begins.
        /// </summary>
        public static int szukajsekcjic(int token, byte[] bufor, int ibufor)
        {
            // Precondition: a sibling with this token follows ibufor, because the walk ends only
            // on a match. A block that doesn't match is skipped whole, nested content included.
            while (BitConverter.ToUInt16(bufor, ibufor) != token)
                ibufor = koniec(bufor, ibufor);
            return tresc(bufor, ibufor);
        }
        public static int odczytajpunktyc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            // ibufor is passed by ref, so after the read it sits past the last point block, and
            // that is the value handed back.
            pliks.tpoints.points = odczytajwektory(bufor, ref ibufor, 3);
            return ibufor;
        }
        public static int odczytajuvpunktyc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            // uv points are two floats, so z of each entry keeps its default.
            pliks.tpoints.uv_points = odczytajwektory(bufor, ref ibufor, 2);
            return ibufor;
        }
        public static int odczytajnormalnec(byte[] bufor, int ibufor, Fsfile pliks)
        {
            pliks.tpoints.normals = odczytajwektory(bufor, ref ibufor, 3);
            return ibufor;
        }
        public static int odczytajmatricesc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            // t holds each matrix block's content offset, already past its label, so a named
            // matrix such as MAIN is read from its numbers and not from its name.
            int[] t = lista(bufor, ref ibufor);
            pliks.iloscm = t.Length;
            // One slot more than the count is allocated, and the last one stays null.
            pliks.macierz = new Fsfile.matrt[pliks.iloscm + 1];
            for (int m = 0; m < pliks.iloscm; m++)
            {
                pliks.macierz[m] = new Fsfile.matrt();
                // Twelve floats (48 bytes) are read straight from the content, with no count
                // before them.
                for (int a = 0; a < 12; a++)
                    pliks.macierz[m].param[a] = BitConverter.ToSingle(bufor, t[m] + 4 * a);
            }
            return ibufor;
        }
        public static int odczytajimagesc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            int[] t = lista(bufor, ref ibufor);
            pliks.ilosci = t.Length;
            pliks.image = new Fsfile.imgs[pliks.ilosci + 1];
            for (int m = 0; m < pliks.ilosci; m++)
            {
                pliks.image[m] = new Fsfile.imgs();
                // An image holds a 16-bit character count, then UTF-16 text, so the byte length is
                // twice the count: a 5-character name spans 10 bytes, starting 2 bytes in.
                pliks.image[m].name = System.Text.Encoding.Unicode.GetString(bufor, t[m] + 2, 2 * BitConverter.ToUInt16(bufor, t[m]));
            }
            return ibufor;
        }
        public static int odczytajtexturesc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            int[] t = lista(bufor, ref ibufor);
            pliks.ilosct = t.Length;
            // Unlike matrices and images, this array is exactly as long as the list.
            pliks.texture = new Fsfile.text[pliks.ilosct];
            for (int m = 0; m < pliks.ilosct; m++)
            {
                pliks.texture[m] = new Fsfile.text();
                pliks.texture[m].image = BitConverter.ToInt32(bufor, t[m]);
                pliks.texture[m].arg1 = BitConverter.ToInt32(bufor, t[m] + 4);
                // The third field is stored as a float and truncated to int, so -3.0 becomes -3.
                pliks.texture[m].arg2 = (int)BitConverter.ToSingle(bufor, t[m] + 8);
                pliks.texture[m].arg3 = BitConverter.ToInt32(bufor, t[m] + 12);
            }
            return ibufor;
        }
        public static int odczytajvtx_statesc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            int[] t = lista(bufor, ref ibufor);
            pliks.iloscv = t.Length;
            pliks.vtxstate = new Fsfile.vtxs[pliks.iloscv];
            for (int v = 0; v < pliks.iloscv; v++)
            {
                pliks.vtxstate[v] = new Fsfile.vtxs();
                // Four int32 fields are read in order, and any further int in the block is not
                // read. arg4 is always set to 0.
                pliks.vtxstate[v].arg1 = BitConverter.ToInt32(bufor, t[v]);
                pliks.vtxstate[v].matrix = BitConverter.ToInt32(bufor, t[v] + 4);
                pliks.vtxstate[v].arg2 = BitConverter.ToInt32(bufor, t[v] + 8);
                pliks.vtxstate[v].arg3 = BitConverter.ToInt32(bufor, t[v] + 12);
                pliks.vtxstate[v].arg4 = 0;
            }
            return ibufor;
        }
        /// <summary>
        /// arg3 is the tex_idxs count and tex_idx its first texture index.
        /// </summary>
        public static int odczytajprim_statesc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            int[] t = lista(bufor, ref ibufor);
            pliks.iloscps = t.Length;
            pliks.primstate = new Fsfile.primst[pliks.iloscps];
            for (int p = 0; p < pliks.iloscps; p++)
            {
                pliks.primstate[p] = new Fsfile.primst();
                pliks.primstate[p].arg1 = BitConverter.ToInt32(bufor, t[p]);
                pliks.primstate[p].arg2 = BitConverter.ToInt32(bufor, t[p] + 4);
                // Offset 8 starts a nested tex_idxs block, not a plain value. Its content is found
                // through tresc, and the fields after it through koniec on the same block.
                int idxs = tresc(bufor, t[p] + 8);
                pliks.primstate[p].arg3 = BitConverter.ToInt32(bufor, idxs);
                // With an empty tex_idxs, tex_idx keeps whatever the new primst sets.
                if (pliks.primstate[p].arg3 > 0)
                    pliks.primstate[p].tex_idx = BitConverter.ToInt32(bufor, idxs + 4);
                int r = koniec(bufor, t[p] + 8);
                // After tex_idxs comes a float truncated to int, then four int32s at 4-byte steps.
                pliks.primstate[p].arg5 = (int)BitConverter.ToSingle(bufor, r);
                pliks.primstate[p].vtx_state = BitConverter.ToInt32(bufor, r + 4);
                pliks.primstate[p].alphatest = BitConverter.ToInt32(bufor, r + 8);
                pliks.primstate[p].arg7 = BitConverter.ToInt32(bufor, r + 12);
                pliks.primstate[p].arg8 = BitConverter.ToInt32(bufor, r + 16);
            }
            return ibufor;
        }
        /// <summary>
        /// Reads the first lod_control. As in FsfileX, a part is made for each indexed_trilist,
        /// with the prim_state_idx last seen, and its vertices are stored in reverse order.
        /// </summary>
        public static int odczytajloddc(byte[] bufor, int ibufor, Fsfile pliks)
        {
            // Only the first lod_control is read. The list must hold at least one, or lody[0]
            // throws.
            int[] lody = lista(bufor, ref ibufor);
            int poziomy = szukajsekcjic(36, bufor, lody[0]);
            int[] t = lista(bufor, ref poziomy);
            pliks.iloscd = t.Length;
            pliks.distancelevel = new Fsfile.dist[pliks.iloscd];
            for (int k = 0; k < pliks.iloscd; k++)
            {
                Fsfile.dist poziom = pliks.distancelevel[k] = new Fsfile.dist();
                // The hierarchy is nested inside block 34, so two searches are chained: first into
                // block 34 from the level's content, then to token 67 among its children.
                int h = szukajsekcjic(67, bufor, szukajsekcjic(34, bufor, t[k]));
                poziom.ilosch = BitConverter.ToInt32(bufor, h);
                // A hierarchy holding count 1, then -1, gives hierarchia[0] = -1, plus one spare
                // slot.
                poziom.hierarchia = new int[poziom.ilosch + 1];
                for (int j = 0; j < poziom.ilosch; j++)
                    poziom.hierarchia[j] = BitConverter.ToInt32(bufor, h + 4 + 4 * j);
                // Searching again from t[k] finds the sub-object list wherever it sits among the
                // level's children, whatever the hierarchy search passed.
                int s = szukajsekcjic(38, bufor, t[k]);
                int[] sub = lista(bufor, ref s);
                poziom.iloscs = sub.Length;
                poziom.subobiekty = new Fsfile.sub[poziom.iloscs + 1];
                for (int j = 0; j < poziom.iloscs; j++)
                    poziom.subobiekty[j] = odczytajsubobiekt(bufor, sub[j], pliks);
            }
            return ibufor;
        }
        private static Fsfile.sub odczytajsubobiekt(byte[] bufor, int ibufor, Fsfile pliks)
        {
            Fsfile.sub sub = new Fsfile.sub();
            // Both searches start at the sub-object's content, so the vertex list and the
            // primitives list are each found by walking its children from the first one.
            int v = szukajsekcjic(50, bufor, ibufor);
            int[] wierzcholki = lista(bufor, ref v);
            int pr = szukajsekcjic(53, bufor, ibufor);
            int m = BitConverter.ToInt32(bufor, pr);
            // m counts every primitive entry, trilists and prim_state_idx blocks alike, so m + 1
            // slots always cover the parts. iloscc counts the slots actually filled.
            sub.czesci = new Fsfile.czes[m + 1];
            // w1 is the prim state in force. It starts at 0 and each block 56 replaces it, so the
            // entries 0, trilist, trilist, 1, trilist give parts with 0, 0 and 1.
            int w1 = 0;
            // Skips the 32-bit count so that pr points at the first child block.
            pr += 4;
            for (int p = 0; p < m; p++, pr = koniec(bufor, pr))
            {
                int token = BitConverter.ToUInt16(bufor, pr);
                int t = tresc(bufor, pr);
                if (token == 56)
                    w1 = BitConverter.ToInt32(bufor, t);
                // Blocks other than 60 add no part; a block 56 has already been taken above.
                if (token != 60)
                    continue;
                Fsfile.czes czesc = sub.czesci[sub.iloscc++] = new Fsfile.czes();
                czesc.prim_state_idx = w1;
                int idx = szukajsekcjic(63, bufor, t);
                czesc.iloscv = BitConverter.ToInt32(bufor, idx);
                czesc.wierzcholki = new Fsfile.wie[czesc.iloscv];
                // Indices are read forwards while o counts down, so the vertices land reversed:
                // indices 0 1 2 are stored in slots 2, 1, 0.
                for (int o = czesc.iloscv - 1; o >= 0; o--)
                {
                    idx += 4;
                    // In a vertex block's content, the point index is at offset 4 and the normal
                    // index at offset 8. At offset 20 sits a nested uv block, whose first index
                    // follows its count. A vertex holding point 2 and normal 1 copies points[2]
                    // and normals[1].
                    int w = wierzcholki[BitConverter.ToInt32(bufor, idx)];
                    Fsfile.fpoint pt = pliks.tpoints.points[BitConverter.ToInt32(bufor, w + 4)];
                    Fsfile.fpoint n = pliks.tpoints.normals[BitConverter.ToInt32(bufor, w + 8)];
                    Fsfile.fpoint uv = pliks.tpoints.uv_points[BitConverter.ToInt32(bufor, tresc(bufor, w + 20) + 4)];
                    czesc.wierzcholki[o].vx = pt.x;
                    czesc.wierzcholki[o].vy = pt.y;
                    czesc.wierzcholki[o].vz = pt.z;
                    czesc.wierzcholki[o].nx = n.x;
                    czesc.wierzcholki[o].ny = n.y;
                    czesc.wierzcholki[o].nz = n.z;
                    czesc.wierzcholki[o].tx = uv.x;
                    czesc.wierzcholki[o].ty = uv.y;
                }
            }
            return sub;
        }
        /// <summary>
        /// A list of count blocks of wymiar floats each, sized as FsfileX sizes it.
        /// </summary>
        private static Fsfile.fpoint[] odczytajwektory(byte[] bufor, ref int ibufor, int wymiar)
        {
            int[] t = lista(bufor, ref ibufor);
            // One spare slot past the count, as with the other arrays.
            Fsfile.fpoint[] punkty = new Fsfile.fpoint[t.Length + 1];
            for (int p = 0; p < t.Length; p++)
            {
                punkty[p] = new Fsfile.fpoint();
                punkty[p].x = BitConverter.ToSingle(bufor, t[p]);
                punkty[p].y = BitConverter.ToSingle(bufor, t[p] + 4);
                if (wymiar == 3)
                    punkty[p].z = BitConverter.ToSingle(bufor, t[p] + 8);
            }
            return punkty;
        }
        /// <summary>
        /// A list's content is a 32-bit count and that many blocks. Returns where each block's
        /// content begins, and moves ibufor past the last one.
        /// </summary>
        private static int[] lista(byte[] bufor, ref int ibufor)
        {
            // The count is the first int32 of the list's content. A count of 0 gives an empty
            // array and leaves ibufor just past the count.
            int[] tresci = new int[BitConverter.ToInt32(bufor, ibufor)];
            ibufor += 4;
            for (int i = 0; i < tresci.Length; i++)
            {
                tresci[i] = tresc(bufor, ibufor);
                // koniec, not tresc, moves to the next child, so a child's nested content is never
                // taken for a sibling.
                ibufor = koniec(bufor, ibufor);
            }
            return tresci;
        }
        private static int tresc(byte[] bufor, int blok)
        {
            // The header is 8 bytes (token, flags, length), then the label's length byte at +8,
            // then two bytes per label character. A block at 100 labelled MAIN has its content at
            // 100 + 9 + 8 = 117.
            return blok + 9 + 2 * bufor[blok + 8];
        }
        private static int koniec(byte[] bufor, int blok)
        {
            // The stored length counts from byte 8, label byte included. An unlabelled block
            // holding two floats stores 1 + 8 = 9 and so ends 17 bytes after its start.
            return blok + 8 + BitConverter.ToInt32(bufor, blok + 4);
        }
    }
}
