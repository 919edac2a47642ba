/*
 * Writes a scene object out as a Wavefront OBJ file and a matching MTL file in a given folder.
 * exportAsObj asks the object to fill czesci with parts, each holding iloscv vertices with
 * positions, normals and texture coordinates. It writes every part as its own group, with one face
 * per three consecutive vertices. It then calls exportAsMtl, which opens the .mtl file and lets
 * the object write its content.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WindowsFormsApplication10
{
    public class Fobjfile : SceneObj
    {
        public class fpoint
        {
            public float x, y, z;
        }
        public class part
        {
            public int iloscv;
            public string imagename;
            public fpoint[] vierzcholki;
            public fpoint[] normalne;
            public fpoint[] textury;
        }
        /// <summary>
        /// Filled afresh by each exportAsObj call; each part's three arrays must hold at least
        /// iloscv entries.
        /// </summary>
        public List<part> czesci;

        public void renderuj()
        {
        }
        public void exportAsObj(SceneObj pliks, string sciezka, bool exporttexture)
        {
            // The base name is everything before the last dot, so "model.s" gives "model"; a name
            // with no dot makes Substring throw ArgumentOutOfRangeException.
            string nazwaPlikuBezSufiksu = pliks.nazwa.Substring(0, pliks.nazwa.LastIndexOf('.'));
            //Tworzenie pliku obj
            FileInfo plik = new FileInfo(sciezka + "/" + nazwaPlikuBezSufiksu + ".obj");
            StreamWriter tekst = plik.CreateText(); 
            czesci = new List<part>();
            //Funkcja wypełniająca całą sieć polygonów obiektu
            pliks.exportAsObj(ref czesci);

            // OBJ indices start at 1 and run across the whole file, so each part's faces are
            // offset by the vertices written before it: a first part with 6 vertices uses 1 to 6,
            // and the next part starts at 7.
            int stpoints = 1;
            // Invariant culture makes N6 write a dot as the decimal separator, so 0.5 becomes
            // 0.500000; the setting stays on the calling thread afterwards.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            //Tworzenie zawartości pliku
            foreach (part czesc in czesci)
            {
                tekst.Write("#Czesc" + (stpoints) + "\n");
                tekst.Write("mtllib ./" + nazwaPlikuBezSufiksu + ".mtl\n");
                tekst.Write("g\n");
                tekst.Write("\n");

                for (int i = 0; i < czesc.iloscv; i++)
                {
                    tekst.Write("v " + " {0:N6} {1:N6} {2:N6}\n",
                    czesc.vierzcholki[i].x,
                    czesc.vierzcholki[i].y,
                    czesc.vierzcholki[i].z);
                }
                tekst.Write("\n");

                for (int i = 0; i < czesc.iloscv; i++)
                {
                    // Each vertex has only two texture coordinates, so the third is written as
                    // zero.
                    tekst.Write("vt " + " {0:N6} {1:N6} {2:N6}\n",
                    czesc.textury[i].x,
                    czesc.textury[i].y,
                    0.000000f);
                }
                tekst.Write("\n");

                for (int i = 0; i < czesc.iloscv; i++)
                {
                    tekst.Write("vn " + " {0:N6} {1:N6} {2:N6}\n",
                    czesc.normalne[i].x,
                    czesc.normalne[i].y,
                    czesc.normalne[i].z);
                }
                tekst.Write("\n");

                tekst.Write("g Box" + (stpoints) + "\n");

                // ChangeExtension with null drops the extension, so an image named grass.bmp is
                // referenced as material grass.ace.
                string imageNameWithoutSuffix = Path.ChangeExtension(czesc.imagename, null);
                tekst.Write("usemtl \"" + imageNameWithoutSuffix + ".ace\"\n");

                tekst.Write("\n");

                for (int i = 0; i < czesc.iloscv; i+=3)
                {
                    // Position, texture and normal lines were written in the same vertex order, so
                    // one index serves all three, as in 7/7/7.
                    tekst.Write("f" + " {0:G6}/{0:G6}/{0:G6} {1:G6}/{1:G6}/{1:G6} {2:G6}/{2:G6}/{2:G6}\n",
                    i + stpoints,
                     i + 1 + stpoints,
                    i + 2 + stpoints);
                }
                tekst.Write("\n");

                stpoints += czesc.iloscv;


            }
            tekst.Close();
            exportAsMtl(pliks, sciezka, exporttexture);
        }
        public void exportAsMtl(SceneObj pliks, string sciezka, bool exporttexture)
        {
            string nazwaPlikuBezSufiksu = pliks.nazwa.Substring(0, pliks.nazwa.LastIndexOf('.'));
            
            FileInfo plik = new FileInfo(sciezka + "/" + nazwaPlikuBezSufiksu + ".mtl");
            StreamWriter tekst = plik.CreateText();
            
            pliks.exportAsMtl(tekst, sciezka, exporttexture);
            
            tekst.Close();
           }
    }//koniec klasy Fobjfile

}
