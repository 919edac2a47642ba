/*
 * Loads the binary shape that Dane builds, either compressed or behind a plain SIMISA prefix. It
 * is checked against its text twin through the OBJ export, and directly through the parsed parts,
 * matrix, prim states and hierarchy.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace WindowsFormsApplication10.Tests
{
    public class BinaryShapeTests
    {
        static string Eksport(string folder, string nazwa)
        {
            // The texture counter and the shape registry are static, so both are cleared before
            // each load.
            TexLib.jesttextur = 0;
            SfileLib.reset();
            int i = SfileLib.addSfile(folder + "/", nazwa);
            SfileLib.loadAll();
            string wynik = Dane.NowyFolder();
            new Fobjfile().exportAsObj(SfileLib.sfiles[i], wynik, false);
            return File.ReadAllText(Path.Combine(wynik, "m.obj"));
        }

        [Fact]
        public void CompressedBinaryShapeLoadsAsItsTextTwin()
        {
            string tekst = Dane.NowyFolder(), binarny = Dane.NowyFolder();
            Dane.Tekst(Path.Combine(tekst, "m.s"), Dane.KsztaltTekst("a.ace", "b.ace"));
            File.WriteAllBytes(Path.Combine(binarny, "m.s"), Dane.Skompresuj(Dane.KsztaltBinarny("a.ace", "b.ace")));

            string obj = Eksport(binarny, "m.s");

            Assert.Equal(Eksport(tekst, "m.s"), obj);
            Assert.Contains("usemtl \"b.ace\"", obj);
        }

        [Fact]
        public void PlainBinaryShapeGivesEachPartItsPrimState()
        {
            string folder = Dane.NowyFolder();
            File.WriteAllBytes(Path.Combine(folder, "m.s"),
                Dane.Polacz(System.Text.Encoding.ASCII.GetBytes("SIMISA@@@@@@@@@@"), Dane.KsztaltBinarny("a.ace", "b.ace")));
            SfileLib.reset();

            Fsfile pliks = SfileLib.sfiles[SfileLib.addSfile(folder + "/", "m.s")];

            // The parts are checked straight after addSfile, with no loadAll.
            Fsfile.sub sub = pliks.distancelevel[0].subobiekty[0];
            // The second trilist has no prim_state_idx before it, so it keeps 0 from the first.
            Assert.Equal(new[] { 0, 0, 1 }, sub.czesci.Take(sub.iloscc).Select(c => c.prim_state_idx));
            // Past the labels MAIN and PB: the matrix's translation and PB's alpha test mode.
            Assert.Equal(5, pliks.macierz[0].param[11]);
            Assert.Equal(new[] { 1, 1 }, new[] { pliks.primstate[1].tex_idx, pliks.primstate[1].alphatest });
            Assert.Equal(-1, pliks.distancelevel[0].hierarchia[0]);
        }
    }
}
