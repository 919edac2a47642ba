/*
 * Checks AceLib.LoadACE on textures that Dane builds. Each test writes the bytes to a file in a
 * fresh folder, loads them into a new TexLib.Texture and compares single pixels. The cases cover a
 * compressed file, a 1-bit mask with mip offsets, an 8-bit alpha plane on a non-square texture,
 * and DXT1 blocks.
 */
using System.IO;
using System.Linq;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace WindowsFormsApplication10.Tests
{
    public class AceTests
    {
        static TexLib.Texture Wczytaj(byte[] plik)
        {
            string nazwa = Path.Combine(Dane.NowyFolder(), "t.ace");
            File.WriteAllBytes(nazwa, plik);
            TexLib.Texture tekstura = null;
            AceLib.LoadACE(ref tekstura, nazwa);
            return tekstura;
        }
        static byte[] Piksel(TexLib.Texture t, int x, int y)
        {
            // Pixels are packed rows of bpp / 8 bytes each. On an 8-wide RGBA texture, pixel (3,
            // 2) starts at 4 × (2 × 8 + 3) = 76.
            int b = t.bpp / 8;
            return t.imageData.Skip(b * (y * t.width + x)).Take(b).ToArray();
        }

        [Fact]
        public void CompressedRgb()
        {
            byte[] plik = Dane.AceWiersze(2, 2, 3, 0, (x, y) => new byte[] { (byte)x, (byte)y, 7, 0 });

            // AceWiersze puts the 16-byte SIMISA prefix on the data. The prefix is dropped here
            // because Skompresuj writes its own compressed header.
            TexLib.Texture t = Wczytaj(Dane.Skompresuj(plik.Skip(16).ToArray()));

            Assert.Equal(PixelFormat.Rgb, t.type);
            Assert.Equal(new byte[] { 1, 0, 7 }, Piksel(t, 1, 0));
            Assert.Equal(new byte[] { 0, 1, 7 }, Piksel(t, 0, 1));
        }

        [Fact]
        public void MaskWithMipLevels()
        {
            TexLib.Texture t = Wczytaj(Dane.AceWiersze(8, 4, 4, 5, (x, y) => new byte[] { (byte)x, (byte)y, 9, (byte)(x == y ? 255 : 0) }));

            Assert.Equal(PixelFormat.Rgba, t.type);
            Assert.Equal(new byte[] { 3, 2, 9, 0 }, Piksel(t, 3, 2));
            Assert.Equal(new byte[] { 3, 3, 9, 255 }, Piksel(t, 3, 3));
        }

        [Fact]
        public void AlphaOnANonSquareTexture()
        {
            TexLib.Texture t = Wczytaj(Dane.AceWiersze(16, 8, 5, 0, (x, y) => new byte[] { (byte)x, (byte)y, 5, (byte)(16 * y + x) }));

            // Alpha 83 is neither 0 nor 255, so it comes from the 8-bit plane, not the mask. With
            // the mask's cut at 127, both of these pixels have mask bit 0.
            Assert.Equal(new byte[] { 3, 5, 5, 83 }, Piksel(t, 3, 5));
            Assert.Equal(new byte[] { 15, 7, 5, 127 }, Piksel(t, 15, 7));
        }

        [Fact]
        public void Dxt1()
        {
            // Red and blue ends; each row's indices, from column 0: 0 1 2 3, then 3 2 1 0.
            byte[] blok = { 0x00, 0xF8, 0x1F, 0x00, 0xE4, 0x1B, 0xE4, 0x1B };

            TexLib.Texture t = Wczytaj(Dane.AceDxt1(4, 4, blok));

            Assert.Equal(new byte[] { 255, 0, 0 }, Piksel(t, 0, 0));
            Assert.Equal(new byte[] { 0, 0, 255 }, Piksel(t, 1, 0));
            // Indices 2 and 3 mix the two ends in thirds, so 255 × 2/3 gives 170 and 255 / 3 gives
            // 85.
            Assert.Equal(new byte[] { 170, 0, 85 }, Piksel(t, 2, 0));
            Assert.Equal(new byte[] { 85, 0, 170 }, Piksel(t, 3, 0));
            Assert.Equal(new byte[] { 85, 0, 170 }, Piksel(t, 0, 1));
        }
    }
}
