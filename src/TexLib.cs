/*
 * Keeps decoded images in a fixed table of 1000 and uploads them to OpenGL. jesttextur counts the
 * filled entries from index 0. GLTextures gives each of those entries a new texture name, stored
 * in tex[0], uploads its pixels and sets linear filtering, and it needs a current GL context.
 */
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Windows;

namespace WindowsFormsApplication10
{
    public static class TexLib
    {
        public static int jesttextur = 0;
        public class Texture
        {
            public byte[] imageData;
            public int bpp;
            public int width;
            public int height;
            public int texID;
            public OpenTK.Graphics.OpenGL.PixelFormat type;
            public int typk;
            public uint[] tex;
        }

        /// <summary>
        /// Entries 0 to jesttextur - 1 must be non-null before GLTextures runs.
        /// </summary>
        public static Texture[] textures = new Texture[1000];
        
        public static int GLTextures()
        {
            for (int i = 0; i < jesttextur; i++)
            {
                textures[i].tex = new uint[1];
                GL.GenTextures(1, textures[i].tex);

                GL.BindTexture(TextureTarget.Texture2D, textures[i].tex[0]);

                GL.TexImage2D<byte>(TextureTarget.Texture2D,0, (PixelInternalFormat)textures[i].type, textures[i].width,
                    textures[i].height, 0, textures[i].type, PixelType.UnsignedByte, textures[i].imageData);
                // Linear minification uses no mipmaps, so level 0 alone makes the texture
                // complete.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);

            }
            return 0;
        }
    }
}
