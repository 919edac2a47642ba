/*
 * Loads 3D shape files and lists of vehicles, then draws them with legacy OpenGL or exports them
 * as OBJ/MTL data. Both loaders read a whole file, skip a 16-byte header, inflate the rest with
 * zlib when header byte 7 equals 70, and then parse the plain body. Fsfile parses either a binary
 * or a text layout into points, matrices, images, textures, vertex and primitive states, and
 * level-of-detail parts. Fconfile reads a list of vehicles, loading each through Fengfile.
 * Fsfile's renderuj, exportAsObj and exportAsMtl return at once unless loaded is 1, and textured
 * drawing needs LoadTextures to have filled the image slots first.
 */
using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace WindowsFormsApplication10
{
    public static class GLu
    {
        public static void Perspective(double fovy, double aspect, double zNear, double zFar)
        {


            double xmin, xmax, ymin, ymax;
            // fovy is in degrees, so multiplying by PI/360 gives half the angle in radians and
            // ymax is the half-height of the near plane. Example: fovy 90 and zNear 1 give
            // tan(45°) = 1, so ymax is 1 and ymin is -1; with aspect 1.5, xmin is -1.5 and xmax is
            // 1.5.
            ymax = zNear * System.Math.Tan(fovy * System.Math.PI / 360.0);
            ymin = -ymax;

            xmin = ymin * aspect;
            xmax = ymax * aspect;

            // GL.Frustum multiplies onto the current matrix, so the active matrix mode and its
            // contents decide the result.
            GL.Frustum(xmin, xmax, ymin, ymax, zNear, zFar);
        }
        /// <summary>
        /// Draws the three coordinate axes as 100-unit lines centred on the origin. The colour is
        /// set as the emission of both faces, so under lighting the lines keep that colour whatever
        /// the lights are.
        /// </summary>
        public static void rysujLinie(OpenTK.Graphics.Color4 kolor)
        {
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Emission, kolor);
            GL.Begin(BeginMode.Lines);
            GL.Vertex3(0, -50, 0);
            GL.Vertex3(0, 50, 0);
            GL.End();
            GL.Begin(BeginMode.Lines);
            GL.Vertex3(-50, 0, 0);
            GL.Vertex3(50, 0, 0);
            GL.End();
            GL.Begin(BeginMode.Lines);
            GL.Vertex3(0, 0, -50);
            GL.Vertex3(0, 0, 50);
            GL.End();
        }
        /// <summary>
        /// Draws a grid in the y = 0 plane. i runs from -20 to 19, and each step draws one line
        /// along x at z = i and one along z at x = i, each spanning -20 to 20, so 80 lines in all.
        /// </summary>
        public static void rysujSiatkeY(OpenTK.Graphics.Color4 kolor)
        {
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Emission, kolor);
            int wsp = 20;
            for (int i = -wsp; i < wsp; i++)
            {
                GL.Begin(BeginMode.Lines);
                GL.Vertex3(-wsp, 0, i);
                GL.Vertex3(wsp, 0, i);
                GL.End();

                GL.Begin(BeginMode.Lines);
                GL.Vertex3(i, 0, -wsp);
                GL.Vertex3(i, 0, wsp);
                GL.End();
            }

        }
        /// <summary>
        /// Same grid pattern as rysujSiatkeY, laid in the x = 0 plane.
        /// </summary>
        public static void rysujSiatkeX(OpenTK.Graphics.Color4 kolor)
        {
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Emission, kolor);
            int wsp = 20;
            for (int i = -wsp; i < wsp; i++)
            {
                GL.Begin(BeginMode.Lines);
                GL.Vertex3(0, -wsp, i);
                GL.Vertex3(0, wsp, i);
                GL.End();

                GL.Begin(BeginMode.Lines);
                GL.Vertex3(0, i, -wsp);
                GL.Vertex3(0, i, wsp);
                GL.End();
            }

        }
        /// <summary>
        /// Same grid pattern as rysujSiatkeY, laid in the z = 0 plane.
        /// </summary>
        public static void rysujSiatkeZ(OpenTK.Graphics.Color4 kolor)
        {
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Emission, kolor);
            int wsp = 20;
            for (int i = -wsp; i < wsp; i++)
            {
                GL.Begin(BeginMode.Lines);
                GL.Vertex3(-wsp, i, 0);
                GL.Vertex3(wsp, i, 0);
                GL.End();

                GL.Begin(BeginMode.Lines);
                GL.Vertex3(i, -wsp, 0);
                GL.Vertex3(i, wsp, 0);
                GL.End();
            }

        }
    }
    /// <summary>
    /// Holds an ordered list of vehicles read from one file and drawn one behind another along the
    /// z axis.
    /// </summary>
    class Fconfile : SceneObj
    {
        /// <summary>
        /// One vehicle entry: its loaded model and whether it is drawn turned round.
        /// </summary>
        public class Englist
        {
            public Fengfile plike;
            /// <summary>
            /// Set to 1 when a Flip section was found for this vehicle, which makes renderuj rotate
            /// it 180 degrees about y.
            /// </summary>
            public int flip = 0;
        }
        /// <summary>
        /// Vehicles in file order. Only entries whose load did not throw are added, so positions
        /// here need not match the entries in the file.
        /// </summary>
        public List<Englist> plikie;
        public string tsroot = "";
        public void load(string sciezka, string name)
        {
            // The root folder is read as text from a file named tsroot in the working directory.
            // It is prefixed as is to every vehicle path, so it must end with a separator.
            System.IO.StreamReader wczyt = new System.IO.StreamReader("tsroot");
            tsroot = wczyt.ReadToEnd();
            wczyt.Close();
            plikie = new List<Englist>();
            int ilosc;
            int eof = -1;
            int teofil;
            System.IO.MemoryStream dekomp = new System.IO.MemoryStream();
            // The whole file is read into memory. The first 16 bytes are a header, of which only
            // byte 7 is ever examined.
            System.IO.FileStream czytaj = new System.IO.FileStream(sciezka + name, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            Byte[] buf = new Byte[czytaj.Length];
            czytaj.Read(buf, 0, buf.Length);
            czytaj.Close();
            System.IO.MemoryStream odczytprzeslania = new System.IO.MemoryStream(buf, 16, buf.Length - 16);
            // When byte 7 equals 70, the body is inflated through zlib one byte at a time;
            // otherwise it is copied unchanged. Either way, dekomp ends up holding the plain body.
            if (buf[7] == 70)
            {
                Console.WriteLine("plik skompresowany");
                zlib.ZInputStream zlibis = new zlib.ZInputStream(odczytprzeslania);
                while (eof != (teofil = zlibis.Read()))
                {
                    dekomp.WriteByte((byte)teofil);
                }
            }
            else
            {
                Console.WriteLine("plik nie skompresowany");
                while (eof != (teofil = odczytprzeslania.ReadByte()))
                {
                    dekomp.WriteByte((byte)teofil);
                }

            }
            dekomp.Position = 0;
            buf = new Byte[dekomp.Length];
            ilosc = dekomp.Read(buf, 0, buf.Length);
            Console.WriteLine("odczytano " + ilosc);
            // Parsing starts at offset 16 of the plain body, and each search continues from where
            // the previous one stopped, so Train must come before TrainCfg.
            int p_sekcjim = 16;
            string t_sekcji_e = "Train";
            p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
            Console.WriteLine("znaleziono sekcje " + t_sekcji_e + " na " + p_sekcjim);
            t_sekcji_e = "TrainCfg";
            p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
            Console.WriteLine("znaleziono sekcje " + t_sekcji_e + " na " + p_sekcjim);
            FparseXML.pominsekcjec(buf, ref p_sekcjim);
            Englist tengfile;
            // The search result picks the file extension: 1 selects .wag, any other non-negative
            // value keeps .eng, and -1 ends the loop.
            while ((ilosc = FparseXML.szukajsekcji(new String[] { "Engine", "Wagon" }, buf, ref p_sekcjim)) != -1)
            {
                Console.WriteLine("znaleziono sekcje " + ilosc);
                String typ = ".eng";
                if (ilosc == 1) { typ = ".wag"; }
                String nazwaep = null;
                String cieznazwaep = null;
                tengfile = new Englist();
                tengfile.flip = 0;
                // Inside a vehicle, result 0 or 1 reads two values: the first is the file name and
                // the second is the folder. Result 2 marks the vehicle flipped, and 3 is matched
                // but ignored.
                while ((ilosc = FparseXML.szukajsekcji(new String[] { "WagonData", "EngineData", "Flip", "Uid" }, buf, ref p_sekcjim)) != -1)
                {
                    switch (ilosc)
                    {
                        case 0: case 1:
                            nazwaep = FparseXML.odczytajtc(buf, ref p_sekcjim);
                            cieznazwaep = FparseXML.odczytajtc(buf, ref p_sekcjim);
                            break;
                        case 2:
                            tengfile.flip = 1;
                            break;
                        case 3:
                            break;

                    }
                }
                // Example: with tsroot "R/", folder X and name Y found in a Wagon section, the
                // path is R/TRAINS/TRAINSET/X/Y.wag.
                Console.WriteLine("Wczytam: " + tsroot + "TRAINS/TRAINSET/" + cieznazwaep + "/" + nazwaep + typ);
                tengfile.plike = new Fengfile();
                init(tsroot + "TRAINS/TRAINSET/" + cieznazwaep + "/", nazwaep + typ);
                // A vehicle whose load throws is left out of plikie, and parsing goes on with the
                // next entry.
                try
                {
                    tengfile.plike.load(tsroot + "TRAINS/TRAINSET/" + cieznazwaep + "/", nazwaep + typ);
                    plikie.Add(tengfile);
                }
                catch 
                {

                    
                }
                
                FparseXML.pominsekcjec(buf, ref p_sekcjim);
            }


            // Marks every kept vehicle as loaded once the whole list has been read.
            foreach (Englist e in plikie)
            {
                e.plike.loaded = 1;
            }

        }
        public override void renderuj()
        {
            float thissize = 0;
            foreach (Englist pojazd in plikie)
            {
                // Spaces vehicles along -z by half the previous length, plus half the current
                // length, plus a 0.15 gap. Lengths 20 then 14 give -(17 + 0.15) = -17.15. These
                // shifts sit outside any push/pop, so they accumulate and each vehicle is placed
                // relative to the one before it. The first vehicle, or one that follows a length-0
                // vehicle, gets no shift.
                if (thissize != 0) GL.Translate(0, 0, -((thissize + pojazd.plike.sizez) / 2 + 0.15));
                // The flip rotation sits inside its own push/pop, so it turns only this vehicle
                // and leaves the running offset untouched.
                GL.PushMatrix();
                if (pojazd.flip == 1)
                {
                    GL.Rotate(180, 0, 1, 0);
                }
                pojazd.plike.renderuj();                
                GL.PopMatrix();
                thissize = pojazd.plike.sizez;
            }
        }
    }
    /// <summary>
    /// A shape model holding geometry, transform matrices and render states filled by load.
    /// Rendering and export both use distance level 0.
    /// </summary>
    public class Fsfile : SceneObj
    {
        /// <summary>
        /// One drawable part: iloscv vertices in triangle order, plus the prim_state index that
        /// selects texture, blending and matrix.
        /// </summary>
        public class czes
        {
            public int iloscv;//ilosc wierzcholkow
            public int prim_state_idx;//odwolanie do materialu
            public wie[] wierzcholki;//dane wierzcholkow
            public czes()
            {

            }
        }
        public class sub
        {
            public int iloscc;//ilosc czesci
            public czes[] czesci;//dane o czesci
            public sub()
            {

            }
        }
        /// <summary>
        /// A distance level. hierarchia gives the parent matrix index for each matrix index, with
        /// -1 at the root; matri and exportAsObj walk it upward until they reach -1.
        /// </summary>
        public class dist
        {
            public int ilosch;//ilosc hierarchii
            public int[] hierarchia;//macierze hierarchii
            public int iloscs;//ilosc subhieratchi
            public sub[] subobiekty;//dane subhierarchii
            public dist()
            {

            }
        }
        /// <summary>
        /// Twelve floats: params 0–8 form the 3x3 linear part and params 9–11 the translation, as
        /// read by matri and exportAsObj.
        /// </summary>
        public class matrt
        {
            public float[] param;
            public matrt()
            {
                param = new float[12];
            }
        }
        /// <summary>
        /// vtx_state indexes vtxstate, tex_idx indexes texture, and alphatest chooses alpha test
        /// or blending.
        /// </summary>
        public class primst
        {
            public int vtx_state;
            public int arg1;
            public int arg2;
            public int arg3;
            public int tex_idx;
            public int arg5;
            public int alphatest;
            public int arg7;
            public int arg8;
            public primst()
            {

            }
        }
        public class text
        {
            public int image;
            public int arg1;
            public int arg2;
            public int arg3;
            public text()
            {

            }
        }
        /// <summary>
        /// matrix is the index into macierz that places every part using this vertex state; -1
        /// applies only the root mirror.
        /// </summary>
        public class vtxs
        {
            public int arg1;
            public int matrix;
            public int arg2;
            public int arg3;
            public int arg4;
            public vtxs()
            {

            }

        }
        /// <summary>
        /// tex is the TexLib.textures slot filled by LoadTextures, or -1 when the image failed to
        /// load.
        /// </summary>
        public class imgs
        {
            public string name;
            public int tex;
            public imgs()
            {

            }
        }
        public class fpoint
        {
            public float x, y, z;
            public fpoint()
            {

            }
        }
        public class punlist
        {
            public fpoint[] points;
            public fpoint[] uv_points;
            public fpoint[] normals;
            public punlist()
            {

            }
        }
        /// <summary>
        /// The field order matches the T2fN3fV3f interleaved layout (2 texture, 3 normal, 3
        /// position floats) that renderuj hands to GL.InterleavedArrays, so fields must not be
        /// reordered or added.
        /// </summary>
        public struct wie
        {
            public float tx;
            public float ty;
            public float nx;
            public float ny;
            public float nz;
            public float vx;
            public float vy;
            public float vz;
        }
        public punlist tpoints;//punkty
        public int iloscd;
        public int iloscm;
        public matrt[] macierz;//macierze
        public int ilosci;//ilosc obrazow
        public imgs[] image;//obrazy
        public int ilosct;//ilosc tekstur
        public text[] texture;//tekstury
        public int iloscv;//ilosc vtx_state
        public vtxs[] vtxstate;
        public int iloscps;//ilosc prim_state
        public primst[] primstate;
        /// <summary>
        /// Levels of detail; rendering and export read only index 0.
        /// </summary>
        public dist[] distancelevel;//hierarchia

        public void load(string name)
        {
            int ilosc;
            int eof = -1;
            int teofil;
            System.IO.MemoryStream dekomp = new System.IO.MemoryStream();
            System.IO.FileStream czytaj = new System.IO.FileStream(name, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            Byte[] buf = new Byte[czytaj.Length];
            czytaj.Read(buf, 0, buf.Length);
            czytaj.Close();
            System.IO.MemoryStream odczytprzeslania = new System.IO.MemoryStream(buf, 16, buf.Length - 16);
            // Uses the same header handling as the vehicle list loader: byte 7 equal to 70 selects
            // zlib inflation of everything after the 16-byte header.
            if (buf[7] == 70)
            {
                Console.WriteLine("plik skompresowany");
                zlib.ZInputStream zlibis = new zlib.ZInputStream(odczytprzeslania);
                while (eof != (teofil = zlibis.Read()))
                {
                    dekomp.WriteByte((byte)teofil);
                }
            }
            else
            {
                Console.WriteLine("plik nie skompresowany");
                while (eof != (teofil = odczytprzeslania.ReadByte()))
                {
                    dekomp.WriteByte((byte)teofil);
                }

            }
            dekomp.Position = 0;
            buf = new Byte[dekomp.Length];
            ilosc = dekomp.Read(buf, 0, buf.Length);
            int p_sekcjim = 16;
            tpoints = new punlist();
            // A byte of 71 at offset 16 selects the binary layout; any other value is read as
            // text.
            if (buf[p_sekcjim] == 71)
            {
                // Binary path: skips 9 bytes, then finds each section by numeric id and reads it.
                // Each call returns the position after what it read, so the sections must appear
                // in this order.
                p_sekcjim += 9;
                p_sekcjim = FsfileC.szukajsekcjic(7, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajpunktyc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(9, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajuvpunktyc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(5, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajnormalnec(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(66, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajmatricesc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(14, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajimagesc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(16, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajtexturesc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(47, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajvtx_statesc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(55, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajprim_statesc(buf, p_sekcjim, this);
                p_sekcjim = FsfileC.szukajsekcjic(31, buf, p_sekcjim);
                p_sekcjim = FsfileC.odczytajloddc(buf, p_sekcjim, this);
            }
            else
            {//wczytywanie formatu xml
                // Text path: sections are found by name in the same order, and the readers advance
                // p_sekcjim through ref.
                Console.WriteLine((int)buf[p_sekcjim] + " plik xml");
                string t_sekcji_e = "shape";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                t_sekcji_e = "points";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajpunkty(buf, ref p_sekcjim, this);

                t_sekcji_e = "uv_points";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajuvpunkty(buf, ref p_sekcjim, this);

                t_sekcji_e = "normals";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajnormalne(buf, ref p_sekcjim, this);

                t_sekcji_e = "matrices";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajmatrices(buf, ref p_sekcjim, this);

                t_sekcji_e = "images";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajimages(buf, ref p_sekcjim, this);

                t_sekcji_e = "textures";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajtextures(buf, ref p_sekcjim, this);

                t_sekcji_e = "vtx_states";
                p_sekcjim = FparseXML.szukajsekcji(t_sekcji_e, buf, p_sekcjim);
                FsfileX.odczytajvtx_states(buf, ref p_sekcjim, this);

                t_sekcji_e = "prim_states";
                FsfileX.odczytajprim_states(buf, ref p_sekcjim, this);

                t_sekcji_e = "lod_controls";
                FsfileX.odczytajlodd(buf, ref p_sekcjim, this);

            }

        }
        /// <summary>
        /// Loads each image's ACE file from sciezka into the next TexLib.textures slot. On success,
        /// the slot index is stored in image[i].tex and the shared counter TexLib.jesttextur
        /// advances. On a false return or an exception, tex becomes -1 and the counter stays put,
        /// so the next image reuses that slot. Returns 0 in every case.
        /// </summary>
        public int LoadTextures(string sciezka)
        {
            int i;

            string szukac = null;
            for (i = 0; i < ilosci; i++)
            {
                szukac = sciezka + image[i].name;
                try 
                {
                    if (!AceLib.LoadACE(ref TexLib.textures[TexLib.jesttextur], szukac))
                        throw new System.IO.InvalidDataException(szukac);
                }
                catch 
                {
                    image[i].tex = -1;
                    continue;
                }
                image[i].tex = TexLib.jesttextur;
                TexLib.jesttextur++;

            }

            return 0;
        }
        public override void renderuj()
        {
            // Draws distance level 0 only.
            if (loaded != 1) return;
            int ilosc, iloscc, podobiekt, iloscs, mtx, ps;
            iloscs = distancelevel[0].iloscs;
            for (podobiekt = 0; podobiekt < iloscs; podobiekt++)
            {
                iloscc = distancelevel[0].subobiekty[podobiekt].iloscc;
                // -2 can never match a matrix index (which may be -1), so the first part always
                // sets up its matrix.
                int matrixold = -2;
                // This push saves the caller's matrix for the whole subobject. Each matrix change
                // pops back to it and pushes again, and the final pop balances the stack.
                GL.PushMatrix();
                for (int i = 0; i < iloscc; i++)
                {
                    ilosc = distancelevel[0].subobiekty[podobiekt].czesci[i].iloscv;
                    ps = distancelevel[0].subobiekty[podobiekt].czesci[i].prim_state_idx;
                    int j = primstate[ps].vtx_state;
                    mtx = vtxstate[j].matrix;
                    // Parts whose image failed to load are drawn untextured. The lookup chain is
                    // prim_state → texture → image → TexLib slot.
                    if (image[texture[primstate[ps].tex_idx].image].tex == -1)
                    {
                        GL.Disable(EnableCap.Texture2D);
                    }
                    else
                    {
                        GL.Enable(EnableCap.Texture2D);
                        GL.BindTexture(TextureTarget.Texture2D, TexLib.textures[image[texture[primstate[ps].tex_idx].image].tex].tex[0]);
                        // alphatest of 0 draws with blending and no alpha test; any other value uses
                        // alpha test without blending.
                        if (primstate[ps].alphatest == 0)
                        {
                            GL.Disable(EnableCap.AlphaTest);
                            GL.Enable(EnableCap.Blend);
                        }
                        else
                        {
                            GL.Enable(EnableCap.AlphaTest);
                            GL.Disable(EnableCap.Blend);
                        }
                    }
                    // The transform chain is rebuilt only when the matrix differs from the
                    // previous part's, so consecutive parts sharing a matrix skip the rebuild.
                    if (matrixold != mtx)
                    {
                        matrixold = mtx;
                        GL.PopMatrix();
                        GL.PushMatrix();
                        matri(mtx);
                    }
                    // The wie array is passed directly as interleaved vertex data, and ilosc
                    // vertices are drawn as triangles, three per triangle.
                    GL.InterleavedArrays(InterleavedArrayFormat.T2fN3fV3f, 0, distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki);
                    GL.DrawArrays(BeginMode.Triangles, 0, ilosc);
                }
                GL.PopMatrix();
            }
        }
        /// <summary>
        /// Multiplies the current matrix by the chain for one matrix index. It recurses to the
        /// parent first, so the root mirror is outermost and this matrix innermost: a vertex is
        /// transformed by its own matrix, then by each parent, then mirrored. Example: with
        /// hierarchia[2] = 0 and hierarchia[0] = -1, matri(2) applies the mirror, then macierz[0],
        /// then macierz[2].
        /// </summary>
        private void matri(int matrix)
        {
            Matrix4 przeksztalcenie;
            if (matrix == -1)
            {
                // Index -1 ends the recursion with a scale of -1 on x, which flips handedness.
                przeksztalcenie = new Matrix4(-1, 0, 0, 0,
                                    0, 1, 0, 0,
                                     0, 0, 1, 0,
                                       0, 0, 0, 1);
                GL.MultMatrix(ref przeksztalcenie);
            }
            else
            {

                matri(distancelevel[0].hierarchia[matrix]);
                // Params 9–11 go in the fourth row, which OpenGL reads as the translation when
                // OpenTK passes the matrix.
                przeksztalcenie = new Matrix4(macierz[matrix].param[0], macierz[matrix].param[1], macierz[matrix].param[2], 0,
                                    macierz[matrix].param[3], macierz[matrix].param[4], macierz[matrix].param[5], 0,
                                    macierz[matrix].param[6], macierz[matrix].param[7], macierz[matrix].param[8], 0,
                                     macierz[matrix].param[9], macierz[matrix].param[10], macierz[matrix].param[11], 1);
                GL.MultMatrix(ref przeksztalcenie);
            }
        }
        /// <summary>
        /// Appends one Fobjfile.part per part of distance level 0, with transforms baked into the
        /// vertices on the CPU to match what renderuj draws through matri.
        /// </summary>
        public override void exportAsObj(ref List<Fobjfile.part> czesci)
        {
            if (loaded != 1) return;
            int ilosc, iloscc, podobiekt, iloscs, mtx, ps;
            float w1, w2, w3, w4, w5, w6;
            iloscs = distancelevel[0].iloscs;
            for (podobiekt = 0; podobiekt < iloscs; podobiekt++)
            {
                iloscc = distancelevel[0].subobiekty[podobiekt].iloscc;

                for (int i = 0; i < iloscc; i++)
                {

                    Fobjfile.part czesc = new Fobjfile.part();
                    ilosc = distancelevel[0].subobiekty[podobiekt].czesci[i].iloscv;
                    ps = distancelevel[0].subobiekty[podobiekt].czesci[i].prim_state_idx;
                    int j = primstate[ps].vtx_state;

                    czesc.iloscv = ilosc;
                    czesc.imagename = image[texture[primstate[ps].tex_idx].image].name;

                    czesc.vierzcholki = new Fobjfile.fpoint[ilosc];
                    czesc.normalne = new Fobjfile.fpoint[ilosc];
                    czesc.textury = new Fobjfile.fpoint[ilosc];
                    // Vertices are visited three at a time, one triangle per outer step; k
                    // advances only in the inner loop.
                    for (int k = 0; k < ilosc; )
                    {
                        for (int kk = 0; kk < 3; kk++)
                        {
                            czesc.vierzcholki[k] = new Fobjfile.fpoint();
                            czesc.normalne[k] = new Fobjfile.fpoint();
                            czesc.textury[k] = new Fobjfile.fpoint();
                            w1 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].tx;
                            w2 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].ty;
                            czesc.textury[k].x = w1;
                            czesc.textury[k].y = -w2;
                            w1 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].nx;
                            w2 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].ny;
                            w3 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].nz;
                            mtx = vtxstate[j].matrix;
                            // Walks from the part's matrix up through its parents until -1,
                            // applying only each 3x3 part because normals take no translation. The
                            // order matches matri: child first.
                            while (mtx != -1)
                            {
                                w4 = macierz[mtx].param[0] * w1 + macierz[mtx].param[3] * w2 + macierz[mtx].param[6] * w3;
                                w5 = macierz[mtx].param[1] * w1 + macierz[mtx].param[4] * w2 + macierz[mtx].param[7] * w3;
                                w6 = macierz[mtx].param[2] * w1 + macierz[mtx].param[5] * w2 + macierz[mtx].param[8] * w3;
                                w1 = w4;
                                w2 = w5;
                                w3 = w6;
                                mtx = distancelevel[0].hierarchia[mtx];
                            }
                            // Negating x reproduces the -1 root mirror applied in matri.
                            czesc.normalne[k].x = -w1;
                            czesc.normalne[k].y = w2;
                            czesc.normalne[k].z = w3;

                            w1 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].vx;
                            w2 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].vy;
                            w3 = distancelevel[0].subobiekty[podobiekt].czesci[i].wierzcholki[k].vz;
                            mtx = vtxstate[j].matrix;
                            while (mtx != -1)
                            {
                                // The same walk for positions, now adding params 9–11. Example:
                                // vertex (1,0,0) under a single root-child matrix with identity
                                // 3x3 and translation (0,2,0) becomes (1,2,0), then (-1,2,0) after
                                // the mirror.
                                w4 = macierz[mtx].param[0] * w1 + macierz[mtx].param[3] * w2 + macierz[mtx].param[6] * w3 + macierz[mtx].param[9];
                                w5 = macierz[mtx].param[1] * w1 + macierz[mtx].param[4] * w2 + macierz[mtx].param[7] * w3 + macierz[mtx].param[10];
                                w6 = macierz[mtx].param[2] * w1 + macierz[mtx].param[5] * w2 + macierz[mtx].param[8] * w3 + macierz[mtx].param[11];
                                w1 = w4;
                                w2 = w5;
                                w3 = w6;
                                mtx = distancelevel[0].hierarchia[mtx];
                            }
                            czesc.vierzcholki[k].x = -w1;
                            czesc.vierzcholki[k].y = w2;
                            czesc.vierzcholki[k].z = w3;
                            k++;
                        }
                    }
                    czesci.Add(czesc);
                }

            }
        }
        /// <summary>
        /// Writes one material block per image, all with the same fixed lighting values and a
        /// map_Kd pointing at sciezka/name.bmp. When exporttexture is set, the image loaded, and
        /// the path resolves inside sciezka, the texture is also saved there as a 24-bit BMP.
        /// </summary>
        public override void exportAsMtl(System.IO.StreamWriter Tex, string sciezka,bool exporttexture)
        {

            if (loaded != 1) return;
            int i;
            for (i = 0; i < ilosci; i++)
            {
                // The material is named after the image with its extension, if any, replaced by
                // .ace.
                string nazwaobrazu = System.IO.Path.ChangeExtension(image[i].name, null);
                Tex.Write("newmtl \"" + nazwaobrazu + ".ace\"\n");
                Tex.Write("Ka  0.6 0.6 0.6\n");
                Tex.Write("Kd  0.6 0.6 0.6\n");
                Tex.Write("Ks  0.9 0.9 0.9\n");
                Tex.Write("d  1.0\n");
                Tex.Write("Ns  0.0\n");
                Tex.Write("illum 2\n");
                nazwaobrazu += ".bmp";
                Tex.Write("map_Kd \"" + sciezka + "/" + nazwaobrazu + "\"\n");
                Tex.Write("#\n\n");
                // The material block is written even when the image file is skipped here.
                if (!exporttexture || image[i].tex == -1)
                    continue;
                // A name whose full path leaves sciezka, such as one containing ../, is not
                // written.
                if (!lezyWFolderze(sciezka, sciezka + "/" + nazwaobrazu))
                    continue;
                // Three bytes per pixel: a 4 by 2 texture gives 24 bytes.
                byte[] buf = new byte[TexLib.textures[image[i].tex].width * TexLib.textures[image[i].tex].height * 3];
                if (TexLib.textures[image[i].tex].type == PixelFormat.Rgba)
                {
                    int q = 0;
                    // For an RGBA source, q steps 4 bytes while j steps 3, dropping alpha. R, G
                    // and B land at offsets 2, 1 and 0 because a 24bpp GDI+ bitmap stores bytes in
                    // blue, green, red order.
                    for (int j = 0; j < buf.Length; j += 3,q+=4)
                    {
                        buf[j + 2] = TexLib.textures[image[i].tex].imageData[q];
                        buf[j + 1] = TexLib.textures[image[i].tex].imageData[q + 1];
                        buf[j + 0] = TexLib.textures[image[i].tex].imageData[q + 2];
                    }
                }
                else
                {
                    // Any other format is read as 3 bytes per pixel, with the same channel swap.
                    for (int j = 0; j < buf.Length; j += 3)
                    {
                        buf[j + 2] = TexLib.textures[image[i].tex].imageData[j];
                        buf[j + 1] = TexLib.textures[image[i].tex].imageData[j+1];
                        buf[j + 0] = TexLib.textures[image[i].tex].imageData[j + 2];
                    }
                }
                System.Drawing.Bitmap bmap = new System.Drawing.Bitmap(TexLib.textures[image[i].tex].width, TexLib.textures[image[i].tex].height,
System.Drawing.Imaging.PixelFormat.Format24bppRgb);
 
                

                System.Drawing.Imaging.BitmapData bmapdata = bmap.LockBits(
                    new System.Drawing.Rectangle(0, 0, bmap.Width, bmap.Height),
                    System.Drawing.Imaging.ImageLockMode.WriteOnly,
                    bmap.PixelFormat);
 
                // Copies the whole buffer as one block starting at Scan0.
                System.Runtime.InteropServices.Marshal.Copy(buf, 0, bmapdata.Scan0, buf.Length);
                bmap.UnlockBits(bmapdata);
                bmap.Save(sciezka + "/" + nazwaobrazu, System.Drawing.Imaging.ImageFormat.Bmp);
                bmap.Dispose();

            }

        }
        /// <summary>
        /// Returns true when plik's full path starts with folder's full path plus a separator,
        /// compared without case. The trailing separator keeps a sibling such as folder2 from
        /// matching folder.
        /// </summary>
        private static bool lezyWFolderze(string folder, string plik)
        {
            string baza = System.IO.Path.GetFullPath(folder + "/");
            string pelna = System.IO.Path.GetFullPath(plik);
            return pelna.StartsWith(baza, StringComparison.OrdinalIgnoreCase);
        }

    }
}
