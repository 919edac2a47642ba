/*
 * Builds the tests' input files: fresh temp folders, UTF-16 text files, zlib-compressed files, a
 * binary block tree that mirrors the text shape, and ACE textures. Blok, Lista, I, F and Napis
 * build the binary form from the bottom up. Each returns the bytes of one block or value, and the
 * next level joins them with Polacz. Lengths are taken from the finished children, so any nesting
 * works without bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

// The tests share the static shape and texture libraries and the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication10.Tests
{
    /// <summary>
    /// Makes the simulator's files for the tests, as ../shared/FORMATS.md describes them.
    /// </summary>
    static class Dane
    {
        public static string NowyFolder()
        {
            // A Guid in the name keeps each call's folder distinct, so tests never see each
            // other's files.
            string folder = Path.Combine(Path.GetTempPath(), "tsfview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
        /// <summary>
        /// A plain text file: UTF-16LE with a BOM, behind the 16-character prefix and sub-header.
        /// </summary>
        public static void Tekst(string plik, string tresc)
        {
            File.WriteAllBytes(plik, Encoding.Unicode.GetBytes("\uFEFFSIMISA@@@@@@@@@@JINX0s1t______\r\n" + tresc));
        }
        /// <summary>
        /// A compressed file: SIMISA@F, the content's length, @@@@, then a zlib stream of it.
        /// </summary>
        public static byte[] Skompresuj(byte[] tresc)
        {
            MemoryStream plik = new MemoryStream();
            plik.Write(Encoding.ASCII.GetBytes("SIMISA@F"), 0, 8);
            // The uncompressed length, in the machine byte order that BitConverter uses.
            plik.Write(BitConverter.GetBytes(tresc.Length), 0, 4);
            plik.Write(Encoding.ASCII.GetBytes("@@@@"), 0, 4);
            // 0x78 0x9C is the zlib header that DeflateStream leaves out; the raw deflate data
            // follows it.
            plik.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            // leaveOpen is true so that plik survives the dispose. The dispose flushes the last
            // deflate bytes before the checksum is appended.
            using (DeflateStream d = new DeflateStream(plik, CompressionMode.Compress, true))
                d.Write(tresc, 0, tresc.Length);
            uint a = 1, b = 0;
            // Adler-32 of the uncompressed data: a sums the bytes starting from 1, and b sums the
            // running a, both modulo 65521. For the single byte 1, a = 2 and b = 2, giving
            // 0x00020002.
            foreach (byte x in tresc) { a = (a + x) % 65521; b = (b + a) % 65521; }
            byte[] adler = BitConverter.GetBytes((b << 16) | a);
            // zlib stores the checksum big-endian, so the little-endian bytes from BitConverter
            // are reversed.
            Array.Reverse(adler);
            plik.Write(adler, 0, 4);
            return plik.ToArray();
        }

        // One model, written as text and as binary: four points, two textures, and three
        // triangles: prim state 0, then one more with no prim_state_idx of its own, then prim state 1.
        public static string KsztaltTekst(string image0, string image1)
        {
            return "shape ( shape_header ( 00000000 00000000 )\r\n" +
                "points ( 4 point ( 1 0 0 ) point ( 2 0 0 ) point ( 1 2 0 ) point ( 2 2 3 ) )\r\n" +
                "uv_points ( 4 uv_point ( 0 0 ) uv_point ( 1 0 ) uv_point ( 0 1 ) uv_point ( 0.5 0.25 ) )\r\n" +
                "normals ( 2 vector ( 0 0 1 ) vector ( 1 0 0 ) )\r\n" +
                "sort_vectors ( 0 ) colours ( 0 )\r\n" +
                "matrices ( 1 matrix MAIN ( 1 0 0 0 1 0 0 0 1 0 0 5 ) )\r\n" +
                "images ( 2 image ( " + image0 + " ) image ( " + image1 + " ) )\r\n" +
                "textures ( 2 texture ( 0 0 -3 ff000000 ) texture ( 1 0 -3 ff000000 ) )\r\n" +
                "vtx_states ( 1 vtx_state ( 00000000 0 -5 0 00000002 ) )\r\n" +
                "prim_states ( 2 prim_state PA ( 00000000 0 tex_idxs ( 1 0 ) 0 0 0 0 1 )\r\n" +
                "  prim_state PB ( 00000000 0 tex_idxs ( 1 1 ) 0 0 1 0 1 ) )\r\n" +
                "lod_controls ( 1 lod_control ( distance_levels_header ( 0 ) distance_levels ( 1 distance_level (\r\n" +
                "  distance_level_header ( dlevel_selection ( 2000 ) hierarchy ( 1 -1 ) )\r\n" +
                "  sub_objects ( 1 sub_object ( sub_object_header ( 00000400 -1 -1 000001d2 000001c4 )\r\n" +
                "    vertices ( 4 vertex ( 00000000 0 0 ffffffff ff000000 vertex_uvs ( 1 0 ) )\r\n" +
                "      vertex ( 00000000 1 0 ffffffff ff000000 vertex_uvs ( 1 1 ) )\r\n" +
                "      vertex ( 00000000 2 1 ffffffff ff000000 vertex_uvs ( 1 2 ) )\r\n" +
                "      vertex ( 00000000 3 1 ffffffff ff000000 vertex_uvs ( 1 3 ) ) )\r\n" +
                "    vertex_sets ( 1 vertex_set ( 0 0 4 ) )\r\n" +
                "    primitives ( 5 prim_state_idx ( 0 )\r\n" +
                "      indexed_trilist ( vertex_idxs ( 3 0 1 2 ) normal_idxs ( 1 0 3 ) flags ( 1 00000000 ) )\r\n" +
                "      indexed_trilist ( vertex_idxs ( 3 2 1 3 ) normal_idxs ( 1 0 3 ) flags ( 1 00000000 ) )\r\n" +
                "      prim_state_idx ( 1 )\r\n" +
                "      indexed_trilist ( vertex_idxs ( 3 3 2 0 ) normal_idxs ( 1 0 3 ) flags ( 1 00000000 ) )\r\n" +
                ") ) ) ) ) ) ) )\r\n)\r\n";
        }
        public static byte[] KsztaltBinarny(string image0, string image1)
        {
            // uv blocks hold two floats each, as odczytajwektory reads them with wymiar 2.
            byte[] uvs = Lista(9, Blok(8, F(0, 0)), Blok(8, F(1, 0)), Blok(8, F(0, 1)), Blok(8, F(0.5f, 0.25f)));
            byte[][] wierzcholki = new byte[4][];
            for (int i = 0; i < 4; i++)
                wierzcholki[i] = Blok(48, I(0, i, i / 2, -1, -16777216), Blok(49, I(1, i)));
            // The level tree nests block for block like the text twin's lod_controls. Its
            // primitives list has five entries: prim state 0, two trilists, prim state 1, then one
            // trilist.
            byte[] lod = Lista(31, Blok(32, Blok(33), Lista(36, Blok(37,
                Blok(34, Blok(35, F(2000)), Blok(67, I(1, -1))),
                Lista(38, Blok(39, Blok(40, I(0x400, -1, -1)), Lista(50, wierzcholki), Lista(52),
                    Lista(53, Blok(56, I(0)), Trilist(0, 1, 2), Trilist(2, 1, 3), Blok(56, I(1)), Trilist(3, 2, 0))))))));
            // The 16-byte ASCII sub-header matches the text one, except for b where the text has
            // t. Then one outer block holds every top-level list in the text's order. The three
            // empty lists after the header have no counterpart in the text. Textures hold ints
            // with their third field as a float, and prim states hold tex_idxs as a nested block,
            // as FsfileC reads them.
            return Polacz(Encoding.ASCII.GetBytes("JINX0s1b______\r\n"), Blok(71,
                Blok(70, I(0, 0)), Lista(68), Lista(72), Lista(74),
                Lista(7, Blok(2, F(1, 0, 0)), Blok(2, F(2, 0, 0)), Blok(2, F(1, 2, 0)), Blok(2, F(2, 2, 3))),
                uvs,
                Lista(5, Blok(3, F(0, 0, 1)), Blok(3, F(1, 0, 0))),
                Lista(20), Lista(42),
                Lista(66, Blok(65, "MAIN", F(1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 5))),
                Lista(14, Blok(13, Napis(image0)), Blok(13, Napis(image1))),
                Lista(16, Blok(15, I(0, 0), F(-3), I(-16777216)), Blok(15, I(1, 0), F(-3), I(-16777216))),
                Lista(47, Blok(46, I(0, 0, -5, 0, 2))),
                Lista(55, Blok(54, "PA", I(0, 0), Blok(61, I(1, 0)), F(0), I(0, 0, 0, 1)),
                    Blok(54, "PB", I(0, 0), Blok(61, I(1, 1)), F(0), I(0, 1, 0, 1))),
                lod));
        }
        static byte[] Trilist(params int[] idx)
        {
            // vertex_idxs always carries a count of 3, so callers pass exactly three indices. The
            // normal_idxs and flags blocks are fixed.
            return Blok(60, Blok(63, I(3), I(idx)), Blok(6, I(1, 0, 3)), Blok(64, I(1, 0)));
        }
        /// <summary>
        /// A block: token, flags, the length of what follows, the label, then the content.
        /// </summary>
        static byte[] Blok(int token, string etykieta, params byte[][] tresc)
        {
            // The length written covers everything after it (label length byte, label and
            // content), matching koniec in FsfileC. The label length is a single byte, which
            // limits labels to 255 characters.
            byte[] reszta = Polacz(new byte[] { (byte)etykieta.Length }, Encoding.Unicode.GetBytes(etykieta), Polacz(tresc));
            // The flags are always two zero bytes.
            return Polacz(BitConverter.GetBytes((ushort)token), new byte[2], I(reszta.Length), reszta);
        }
        static byte[] Blok(int token, params byte[][] tresc)
        {
            return Blok(token, "", tresc);
        }
        static byte[] Lista(int token, params byte[][] dzieci)
        {
            // A list is a block whose content is the int32 child count followed by the children.
            // With no children, as in Lista(52), it holds only a zero count.
            return Blok(token, I(dzieci.Length), Polacz(dzieci));
        }
        static byte[] Napis(string s)
        {
            // A 16-bit character count, then UTF-16 text: the form odczytajimagesc reads.
            return Polacz(BitConverter.GetBytes((ushort)s.Length), Encoding.Unicode.GetBytes(s));
        }
        static byte[] I(params int[] liczby)
        {
            List<byte> b = new List<byte>();
            foreach (int l in liczby) b.AddRange(BitConverter.GetBytes(l));
            return b.ToArray();
        }
        static byte[] F(params float[] liczby)
        {
            List<byte> b = new List<byte>();
            foreach (float l in liczby) b.AddRange(BitConverter.GetBytes(l));
            return b.ToArray();
        }
        public static byte[] Polacz(params byte[][] czesci)
        {
            List<byte> b = new List<byte>();
            foreach (byte[] c in czesci) b.AddRange(c);
            return b.ToArray();
        }

        /// <summary>
        /// A texture with its prefix: the header, a channel table of 16 bytes a channel, a table
        /// of tablica int32 offsets, then dane.
        /// </summary>
        static byte[] Ace(int w, int h, int flagi, int format, int kanaly, int tablica, byte[] dane)
        {
            // The header is six int32s: 1, flags, width, height, format and channel count. A
            // zero-filled area follows (128 bytes, plus 16 per channel and 4 per table entry),
            // then the data.
            return Polacz(Encoding.ASCII.GetBytes("SIMISA@@@@@@@@@@"), I(1, flagi, w, h, format, kanaly),
                new byte[128 + 16 * kanaly + 4 * tablica], dane);
        }
        /// <summary>
        /// Rows of R, G and B planes, with kanaly 4 a 1-bit mask plane (alpha over 127), with
        /// kanaly 5 an 8-bit alpha plane too. flagi 5 gives row offsets for every mip level.
        /// </summary>
        public static byte[] AceWiersze(int w, int h, int kanaly, int flagi, Func<int, int, byte[]> rgba)
        {
            List<byte> wiersze = new List<byte>();
            for (int y = 0; y < h; y++)
            {
                for (int c = 0; c < 3; c++)
                    for (int x = 0; x < w; x++) wiersze.Add(rgba(x, y)[c]);
                if (kanaly >= 4)
                {
                    // The mask holds w / 8 bytes per row, so with kanaly 4 or 5 the width must be
                    // a multiple of 8. Column 0 is the high bit of the first byte.
                    byte[] maska = new byte[w / 8];
                    for (int x = 0; x < w; x++)
                        if (rgba(x, y)[3] > 127) maska[x / 8] |= (byte)(0x80 >> (x % 8));
                    wiersze.AddRange(maska);
                }
                for (int x = 0; kanaly == 5 && x < w; x++) wiersze.Add(rgba(x, y)[3]);
            }
            int tablica = h;
            // With flagi 5 the table also counts each smaller level's rows down to 1: h = 4 gives
            // 4 + 2 + 1 = 7 entries. Only the full-size rows are written.
            for (int r = h / 2; flagi == 5 && r != 0; r /= 2) tablica += r;
            return Ace(w, h, flagi, 14, kanaly, tablica, wiersze.ToArray());
        }
        /// <summary>
        /// Block-compressed: an offset per mip level and a size, then the 8-byte blocks.
        /// </summary>
        public static byte[] AceDxt1(int w, int h, byte[] bloki)
        {
            int tablica = 1;
            // There is one entry per level as h halves down to 1, plus one more: h = 4 passes 4, 2
            // and 1, so tablica ends at 4.
            for (int r = h; r != 0; r /= 2) tablica++;
            return Ace(w, h, 0x10, 18, 3, tablica, bloki);
        }
    }
}
