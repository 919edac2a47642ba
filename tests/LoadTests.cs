/*
 * Runs whole loads short of the OpenGL upload: shapes through SfileLib, textures through TexLib,
 * vehicles through Fengfile and consists through Fconfile, then export through Fobjfile. Dane
 * makes the input files in fresh temp folders. The shape registry and texture counter are static,
 * so each test clears them before loading, and the tests run one at a time. The checks cover
 * parsed vertices, texture slot numbering, shape sharing between vehicles, and the OBJ, MTL and
 * bitmap output.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace WindowsFormsApplication10.Tests
{
    public class LoadTests
    {
        /// <summary>
        /// RGBA bytes; with three channels, only R, G and B end up in the file.
        /// </summary>
        static readonly byte[] Czerwony = { 200, 10, 20, 255 };
        static readonly byte[] Niebieski = { 30, 40, 250, 0 };

        /// <summary>
        /// Form1's Load of a .s file, short of the upload to OpenGL.
        /// </summary>
        static Fsfile Zaladuj(string folder, string nazwa)
        {
            TexLib.jesttextur = 0;
            SfileLib.reset();
            int i = SfileLib.addSfile(folder + "/", nazwa);
            SfileLib.loadAll();
            return SfileLib.sfiles[i];
        }
        static string FolderZKsztaltem()
        {
            string folder = Dane.NowyFolder();
            Dane.Tekst(Path.Combine(folder, "m.s"), Dane.KsztaltTekst("a.ace", "b.ace"));
            // a.ace is 4 × 4, red on the diagonal and blue elsewhere. b.ace is 8 × 8 and all blue,
            // so a width of 8 identifies b in TexLib.textures.
            File.WriteAllBytes(Path.Combine(folder, "a.ace"), Dane.AceWiersze(4, 4, 3, 0, (x, y) => x == y ? Czerwony : Niebieski));
            File.WriteAllBytes(Path.Combine(folder, "b.ace"), Dane.AceWiersze(8, 8, 3, 0, (x, y) => Niebieski));
            return folder;
        }

        [Fact]
        public void TextShapeLoadsPartsVerticesAndTextures()
        {
            Fsfile pliks = Zaladuj(FolderZKsztaltem(), "m.s");

            Fsfile.sub sub = pliks.distancelevel[0].subobiekty[0];
            Assert.Equal(3, sub.iloscc);
            Assert.Equal(new[] { 0, 0, 1 }, new[] { sub.czesci[0].prim_state_idx, sub.czesci[1].prim_state_idx, sub.czesci[2].prim_state_idx });
            // Stored in reverse: the trilist's last index (point 2, uv 2, normal 1) comes first.
            Fsfile.wie w = sub.czesci[0].wierzcholki[0];
            // The order is x, y, z, u, v, then the normal: point (1, 2, 0), uv (0, 1), normal (1,
            // 0, 0).
            Assert.Equal(new float[] { 1, 2, 0, 0, 1, 1, 0, 0 }, new[] { w.vx, w.vy, w.vz, w.tx, w.ty, w.nx, w.ny, w.nz });
            Assert.Equal(5, pliks.macierz[0].param[11]);
            Assert.Equal(1, pliks.loaded);
            Assert.Equal(new[] { "a.ace", "b.ace" }, new[] { pliks.image[0].name, pliks.image[1].name });
            // Texture slots follow image order: a.ace gets 0 and b.ace gets 1, and jesttextur
            // counts both.
            Assert.Equal(new[] { 0, 1 }, new[] { pliks.image[0].tex, pliks.image[1].tex });
            Assert.Equal(2, TexLib.jesttextur);
            Assert.Equal(8, TexLib.textures[1].width);
        }

        [Fact]
        public void MissingTextureIsMarkedAndTheNextTakesItsSlot()
        {
            string folder = FolderZKsztaltem();
            File.Delete(Path.Combine(folder, "a.ace"));

            Fsfile pliks = Zaladuj(folder, "m.s");

            // Image 0 is marked -1. The slot numbers stay dense, so b.ace moves down to 0 and only
            // one texture is counted.
            Assert.Equal(new[] { -1, 0 }, new[] { pliks.image[0].tex, pliks.image[1].tex });
            Assert.Equal(1, TexLib.jesttextur);
        }

        [Fact]
        public void MoreImagesThanTexturesLoadAndExportEveryImage()
        {
            // Images c, a, b and two textures, of images 0 and 2: prim state PB draws b.ace.
            string folder = FolderZKsztaltem();
            File.Copy(Path.Combine(folder, "a.ace"), Path.Combine(folder, "c.ace"));
            Dane.Tekst(Path.Combine(folder, "m.s"), Dane.KsztaltTekst("a.ace", "b.ace")
                .Replace("images ( 2", "images ( 3 image ( c.ace )").Replace("texture ( 1 0", "texture ( 2 0"));

            Fsfile pliks = Zaladuj(folder, "m.s");
            string wynik = Dane.NowyFolder();
            new Fobjfile().exportAsObj(pliks, wynik, false);

            // Every image gets a slot in list order, including a.ace, which no texture uses now.
            // Image 2 is b.ace, the 8-wide one.
            Assert.Equal(new[] { 0, 1, 2 }, new[] { pliks.image[0].tex, pliks.image[1].tex, pliks.image[2].tex });
            Assert.Equal(8, TexLib.textures[pliks.image[2].tex].width);
            Assert.Contains("newmtl \"b.ace\"", File.ReadAllText(Path.Combine(wynik, "m.mtl")));
        }

        [Fact]
        public void WagonRegistersItsShapeAndFreightAndReadsSize()
        {
            string folder = FolderZKsztaltem();
            // The freight shape is in the compressed binary form, so one load goes through both
            // readers.
            File.WriteAllBytes(Path.Combine(folder, "load.s"), Dane.Skompresuj(Dane.KsztaltBinarny("a.ace", "b.ace")));
            Dane.Tekst(Path.Combine(folder, "car.wag"),
                "Wagon ( car\r\n\tWagonShape ( m.s )\r\n\tSize ( 3m 4m 20m )\r\n\tFreightAnim ( load.s 1 1 )\r\n)\r\n");
            TexLib.jesttextur = 0;
            SfileLib.reset();

            Fengfile plike = new Fengfile();
            plike.init(folder + "/", "car.wag");
            plike.load(folder + "/", "car.wag");
            SfileLib.loadAll();

            // ipliks holds the wagon's shape index, then the freight shape's, in the order they
            // were registered.
            Assert.Equal(new[] { 0, 1 }, plike.ipliks);
            Assert.Equal(new[] { "m.s", "load.s" }, new[] { SfileLib.sfiles[0].nazwa, SfileLib.sfiles[1].nazwa });
            // The m suffixes are dropped and the numbers are kept as floats.
            Assert.Equal(new float[] { 3, 4, 20 }, new[] { plike.sizex, plike.sizey, plike.sizez });
            Assert.Equal(1, SfileLib.sfiles[1].loaded);
        }

        [Fact]
        public void ConsistLoadsItsVehiclesFlipsAndDropsTheMissingOne()
        {
            string root = Dane.NowyFolder();
            string loco = Directory.CreateDirectory(Path.Combine(root, "TRAINS/TRAINSET/LOCO")).FullName;
            string car = Directory.CreateDirectory(Path.Combine(root, "TRAINS/TRAINSET/CAR")).FullName;
            string consists = Directory.CreateDirectory(Path.Combine(root, "TRAINS/CONSISTS")).FullName;
            foreach (string folder in new[] { loco, car })
                Dane.Tekst(Path.Combine(folder, "m.s"), Dane.KsztaltTekst("a.ace", "b.ace"));
            Dane.Tekst(Path.Combine(loco, "loco.eng"),
                "Wagon ( loco WagonShape ( m.s ) Size ( 3m 4m 16m ) )\r\nEngine ( loco Type ( Diesel ) )\r\n");
            Dane.Tekst(Path.Combine(car, "car.wag"), "Wagon ( car WagonShape ( m.s ) Size ( 3m 4m 20m ) )\r\n");
            Dane.Tekst(Path.Combine(consists, "t.con"), "Train ( TrainCfg ( t Name ( \"t\" ) Serial ( 1 )\r\n" +
                " Engine ( UiD ( 0 ) EngineData ( loco LOCO ) )\r\n" +
                " Wagon ( Flip ( ) UiD ( 1 ) WagonData ( car CAR ) )\r\n" +
                " Wagon ( UiD ( 2 ) WagonData ( gone CAR ) )\r\n" +
                " Wagon ( UiD ( 3 ) WagonData ( car CAR ) ) ) )\r\n");
            // The consist gives each vehicle only a name and a folder, as in loco LOCO, so the
            // vehicle files are reached from this root, stored with a trailing slash.
            File.WriteAllText(Path.Combine(root, "tsroot"), root + "/");
            Environment.CurrentDirectory = root;
            TexLib.jesttextur = 0;
            SfileLib.reset();

            Fconfile plikc = new Fconfile();
            plikc.load(consists + "/", "t.con");
            SfileLib.loadAll();

            // UiD 2 names gone.wag, which doesn't exist, so it is dropped. Three vehicles remain:
            // the loco, the flipped car and the other car.
            Assert.Equal(3, plikc.plikie.Count);
            // Only UiD 1 has Flip ( ), so only its flip is 1.
            Assert.Equal(new[] { 0, 1, 0 }, plikc.plikie.ConvertAll(e => e.flip));
            Assert.Equal(new float[] { 16, 20, 20 }, plikc.plikie.ConvertAll(e => e.plike.sizez));
            Assert.All(plikc.plikie, e => Assert.Equal(1, e.plike.loaded));
            // The two wagons of one kind share their shape.
            Assert.Equal(2, SfileLib.sfiles.Count);
            Assert.Equal(plikc.plikie[1].plike.ipliks, plikc.plikie[2].plike.ipliks);
        }

        [Fact]
        public void ExportWritesObjMtlAndBitmaps()
        {
            Fsfile pliks = Zaladuj(FolderZKsztaltem(), "m.s");
            string wynik = Dane.NowyFolder();

            new Fobjfile().exportAsObj(pliks, wynik, true);

            string[] obj = File.ReadAllLines(Path.Combine(wynik, "m.obj"));
            // Three parts of three vertices each give 9 v lines, because vertices are written per
            // part, not shared.
            Assert.Equal(9, Array.FindAll(obj, l => l.StartsWith("v ")).Length);
            // X is mirrored and the MAIN matrix moves z by 5; V is flipped.
            Assert.Contains("v  -1.000000 2.000000 5.000000", obj);
            Assert.Contains("vt  0.000000 -1.000000 0.000000", obj);
            Assert.Contains("vn  -1.000000 0.000000 0.000000", obj);
            // OBJ indices start at 1, and the second triangle's vertices follow the first's three,
            // so it refers to 4, 5 and 6.
            Assert.Contains("f 4/4/4 5/5/5 6/6/6", obj);
            Assert.Contains("usemtl \"b.ace\"", obj);
            string mtl = File.ReadAllText(Path.Combine(wynik, "m.mtl"));
            Assert.Contains("newmtl \"a.ace\"", mtl);
            Assert.Contains("map_Kd \"" + wynik + "/b.bmp\"", mtl);
            using (Bitmap bmp = new Bitmap(Path.Combine(wynik, "a.bmp")))
            {
                // The bitmap holds opaque RGB. (1, 1) lies on a.ace's red diagonal and (1, 0) lies
                // off it.
                Assert.Equal(Color.FromArgb(200, 10, 20), bmp.GetPixel(1, 1));
                Assert.Equal(Color.FromArgb(30, 40, 250), bmp.GetPixel(1, 0));
            }
            Assert.True(File.Exists(Path.Combine(wynik, "b.bmp")));
        }
    }
}
