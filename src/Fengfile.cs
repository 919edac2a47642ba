/*
 * Loads a model description whose sections name shape files, registers each shape with SfileLib
 * and keeps the returned indices in ipliks, then forwards rendering and OBJ/MTL export to those
 * shapes. load reads the file, decompresses everything after its first 16 bytes when byte 7 is
 * 0x46, and walks the decoded bytes with FparseXML, carrying the offset ptr from one call to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using zlib;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
namespace WindowsFormsApplication10
{
    class Fengfile : SceneObj
    {
        public List<int> ipliks;
        public float sizex, sizey, sizez;

        public void load(string sciezka, string name)
        {
            ipliks = new List<int>();
            int size;
            int endchar = -1;
            int tmpchar;
            System.IO.MemoryStream pliko = new System.IO.MemoryStream();
            System.IO.FileStream naplik = new System.IO.FileStream(sciezka + name, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            byte[] tab = new byte[naplik.Length];

            naplik.Read(tab, 0, tab.Length);
            naplik.Close();
            MemoryStream s1 = new MemoryStream(tab, 16, tab.Length-16);

            if (tab[7] == 0x46)//jeśli plik jest skompresowany
            {
               

                Console.WriteLine("plik skompresowany");
                ZInputStream s2 = new ZInputStream(s1);

                // Bytes are copied until the stream returns -1, so pliko ends up holding the whole
                // remainder, decoded or not.
                while (true)
                {
                    tmpchar = s2.Read();
                    if (endchar == tmpchar) break;
                    pliko.WriteByte((byte)tmpchar);
                }
            }
            else
            {
                Console.WriteLine("plik nie skompresowany");
                while (true)
                {
                    tmpchar = s1.ReadByte();
                    if (endchar == tmpchar) break;
                    pliko.WriteByte((byte)tmpchar);
                }
            }
            pliko.Position = 0;

            tab = new byte[pliko.Length];
            size = pliko.Read(tab, 0, tab.Length);
           
            Console.WriteLine("odczytano " + size);
            int ptr = 16; //początkowy offset w formacie binarnym
            string searchfor = "Wagon";
            // Each search starts from the offset the previous one returned, so WagonShape is
            // looked for only after Wagon.
            ptr = FparseXML.szukajsekcji(searchfor, tab, ptr);
            Console.WriteLine("znaleziono sekcje " + searchfor+" na "+ptr);
            searchfor = "WagonShape";
            ptr = FparseXML.szukajsekcji(searchfor, tab, ptr);
            Console.WriteLine("znaleziono sekcje " + searchfor + " na " + ptr);
            //sekcja odpowiedzialna za wagona

            string s;
            // The string read here becomes the first entry of ipliks, ahead of any freightanim
            // shapes.
            s = FparseXML.odczytajtc(tab, ref ptr);
            Console.WriteLine("znaleziono s " + sciezka + s);
            ipliks.Add(SfileLib.addSfile(sciezka,s));
            FparseXML.pominsekcjec(tab, ref ptr);
             // The branches treat result 1 as a freightanim section, whose shape is registered
             // like the main one, and 2 as a size section, whose three parsujr values go to sizex,
             // sizey and sizez; any other result skips both. The search runs twice, so e.g. a
             // freightanim followed by a size are both taken.
             size = FparseXML.szukajsekcji("freightanim", "size", tab, ref ptr);
            if (size == 1)
                {
                    Console.WriteLine("znaleziono sekcje FreightAnim na " + ptr);
                    s = FparseXML.odczytajtc(tab, ref ptr);
                    Console.WriteLine("znaleziono s " + sciezka + s);
                    ipliks.Add(SfileLib.addSfile(sciezka, s));
                    FparseXML.pominsekcjec(tab, ref ptr);
                }
            if (size == 2)
            {
                Console.WriteLine("jest size na " + ptr);
                FparseXML.pominsekcjec(tab, ref ptr);
                sizex = FparseXML.parsujr(tab, ref ptr);
                sizey = FparseXML.parsujr(tab, ref ptr);
                sizez = FparseXML.parsujr(tab, ref ptr);

            }

            size = FparseXML.szukajsekcji("freightanim", "size", tab, ref ptr);
            if (size == 1)
            {
                Console.WriteLine("znaleziono sekcje FreightAnim na " + ptr);
                s = FparseXML.odczytajtc(tab, ref ptr);
                Console.WriteLine("znaleziono s " + sciezka + s);
                    ipliks.Add(SfileLib.addSfile(sciezka, s));
                FparseXML.pominsekcjec(tab, ref ptr);
            }
            if (size == 2)
            {
                Console.WriteLine("jest size na " + ptr);
                FparseXML.pominsekcjec(tab, ref ptr);
                sizex = FparseXML.parsujr(tab, ref ptr);
                sizey = FparseXML.parsujr(tab, ref ptr);
                sizez = FparseXML.parsujr(tab, ref ptr);

            }
        }
       
        /// <summary>
        /// Does nothing unless loaded is 1; the shapes are drawn in the order they were registered.
        /// </summary>
        public override void renderuj()
        {
            if (loaded != 1) return;
            foreach (int f in ipliks)
            {
                SfileLib.sfiles[f].renderuj(); 
            }
        }
        /// <summary>
        /// Same guard; each shape appends its parts to czesci.
        /// </summary>
        public override void exportAsObj(ref List<Fobjfile.part> czesci)
        {
            if (loaded != 1) return;
            foreach (int f in ipliks)
            {
                SfileLib.sfiles[f].exportAsObj(ref czesci);
            }
        }
        /// <summary>
        /// Same guard; every shape writes its materials to Tex, passing on sciezka and
        /// exporttexture.
        /// </summary>
        public override void exportAsMtl(StreamWriter Tex,string sciezka,bool exporttexture)
        {
           
            if (loaded != 1) return;
            foreach (int f in ipliks)
            {
                 SfileLib.sfiles[f].exportAsMtl(Tex, sciezka,exporttexture);
            }
        }

    }
}
