/*
 * Decodes a texture file into a TexLib.Texture whose imageData and PixelFormat (Rgb or Rgba) suit
 * an OpenGL upload. LoadACE reads the file, runs everything after the first 16 bytes through zlib
 * when byte 7 is 0x46, and hands the bytes to WczytajACE. That method reads size and format from
 * fixed header offsets, then either de-interleaves planar rows or expands 8-byte blocks of 4x4
 * pixels. The static ace instance carries the sizes through one decode and is overwritten by the
 * next.
 */
using System;
using System.IO;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
namespace WindowsFormsApplication10
{
    public static class AceLib
    {
        class ACE
        {
            public int bytesPerPixel;
            public int imageSize;
            public int Height;
            public int Width;
            public int Bpp;
        }
        static ACE ace = new ACE();


	    /// <summary>
	    /// Opening errors are logged and rethrown; the result is whatever WczytajACE returns.
	    /// </summary>
	    public static bool LoadACE(ref TexLib.Texture texture, string name)
	    {
            System.IO.MemoryStream pliko = new System.IO.MemoryStream();
            System.IO.FileStream naplik = null;
		    try { naplik = new System.IO.FileStream(name,System.IO.FileMode.Open,System.IO.FileAccess.Read);}
            catch { Console.WriteLine("tekstura fail"); throw; }
           
            byte[] tab = new byte[naplik.Length];
            naplik.Read(tab, 0, tab.Length);
            naplik.Close();
            MemoryStream s1 = new MemoryStream(tab, 16, tab.Length - 16);
            if (tab[7] == 0x46)
            {
                // A ZOutputStream built on pliko alone inflates what is written into it; finish()
                // flushes the last decoded bytes.
                zlib.ZOutputStream pliki3 = new zlib.ZOutputStream(pliko);
                AceLib.CopyStream(s1, pliki3);
                pliki3.finish();
                
                // The decoded data is placed after a 16-byte gap so the header offsets WczytajACE
                // reads (20 to 36, pixels from 216) match an uncompressed file; the gap itself is
                // never read.
                tab = new byte[pliko.Length + 16];
                pliko.Position = 0;
                pliko.Read(tab, 16, (int)pliko.Length);
          
            }

		    return WczytajACE(ref texture, tab);
	    }
        /// <summary>
        /// Copies from input's current position to its end in chunks of up to 500768 bytes, then
        /// restores input.Position; output is left at its end.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[500768];
            long cpos;
            cpos = input.Position;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
              

            }
            input.Position = cpos;
        }
	    /// <summary>
	    /// Replaces texture with a new one and returns false, after a message box, when the header
	    /// gives a zero width or height or a bpp other than 24 or 32. Width and height are
	    /// little-endian 16-bit values, e.g. bytes 0x00 0x01 at 24-25 give width 256.
	    /// </summary>
	    public static bool WczytajACE(ref TexLib.Texture texture, byte[] bufor)
	    {
		    texture = new TexLib.Texture();

            int ctype=0;
		    int lrmap,headertype;

            sbyte tab2 = 0x00;

		    lrmap = bufor[20];
		    headertype = bufor[32];
		    texture.width = bufor[25]*256+bufor[24];
		    texture.height = bufor[29]*256+bufor[28];
        
		 

            // Byte 36 picks the layout: 3 is 24 bpp with three planes per row, 5 is 32 bpp with an
            // added byte plane, and 4 is 32 bpp with a 1-bit plane.
            if (bufor[36] == 0x03) { texture.bpp = 24; texture.typk = ctype = 0; }
            if (bufor[36] == 0x04) { texture.bpp = 32; texture.typk = ctype = 2; }
            if (bufor[36] == 0x05) { texture.bpp = 32; texture.typk = ctype = 1; }
		    ace.Width = texture.width;
            ace.Height = texture.height;
            ace.Bpp = texture.bpp;
            if (texture.width <= 0 || texture.height <= 0 || (texture.bpp != 24 && texture.bpp != 32))
            {
                System.Windows.Forms.MessageBox.Show("Invalid texture information", "ERROR", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
		
            
                if (texture.bpp == 24)
                    texture.type = PixelFormat.Rgb;
                else
                    texture.type = PixelFormat.Rgba;
	
            
            // Packed output, e.g. 4*256*256 = 262144 bytes for a 256x256 image at 32 bpp.
            ace.bytesPerPixel = ace.Bpp / 8;
            ace.imageSize = ace.bytesPerPixel * ace.Width * ace.Height;
            texture.imageData = new byte[ace.imageSize];


            if (headertype != 18)
            {
                //uncompressed
                int startpos = 216;
                // Pixels follow 216 header bytes, plus 32 for ctype 1 or 16 for ctype 2, plus a
                // table of 4-byte entries: one per row for lrmap 0, or for lrmap 5 one per step of
                // Height, Height/2, ... 1, e.g. 511 entries (2044 bytes) for Height 256.
                if (ctype == 0) startpos += 0;
                if (ctype == 1) startpos += 32;
                if (ctype == 2) startpos += 16;
                if (lrmap == 0)
                    startpos += ace.Height * 4;
                if(lrmap == 5)
                {
                    int size=ace.Height;

	while (size!=0)
	{
		startpos+=size*4;
        size = size >> 1;
	}
    
                }
	



        // Each stored row is Width bytes of channel 0, then channel 1, then channel 2; the loops
        // scatter them at stride bytesPerPixel, so for Width 4 at 24 bpp channel 0 of row i goes
        // to 12i, 12i+3, 12i+6 and 12i+9.
        if (ctype == 0)
        {
            for (int i = 0; i < ace.Height; i++)
            {
                for (int j = 0; j < ace.Width; j++)
                {
                    texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel+0] = bufor[startpos];
                   startpos++;
                }
    
                for(int j=0;j<ace.Width;j++)
                {
                   texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel+1] = bufor[startpos];
                   startpos++;
                }
    
                for(int j=0;j<ace.Width;j++)
                {
                    texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 2] = bufor[startpos];
                   startpos++;
                }
            }
        }
		


	


                if(ctype == 1)
                {
                    for (int i = 0; i < ace.Height; i++)
                    {
                    for (int j = 0; j < ace.Width; j++)
                    {
                        texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 0] = bufor[startpos];
                    startpos++;
                        }
    
                    for(int j=0;j<ace.Width;j++)
                    {
                        texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 1] = bufor[startpos];
                    startpos++;
                        }
    
                    for(int j=0;j<ace.Width;j++)
                    {
                        texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 2] = bufor[startpos];
                    startpos++;
                        }
    
                    // Width/8 bytes between the third plane and the alpha bytes are skipped.
                    startpos += ace.Width / 8;

                    for(int j=0;j<ace.Width;j++)
                    {
                        texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 3] = bufor[startpos];
                    startpos++;
                    }
                
                }
                }
        if (ctype == 2)
        {
            for (int i = 0; i < ace.Height; i++)
            {
                for (int j = 0; j < ace.Width; j++)
                {
                    texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 0] = bufor[startpos];
                    startpos++;
                }


                for (int j = 0; j < ace.Width; j++)
                {
                    texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 1] = bufor[startpos];
                    startpos++;
                }

                for (int j = 0; j < ace.Width; j++)
                {
                    texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 2] = bufor[startpos];
                    startpos++;
                }

                // j advances by 8 inside the inner loop while startpos moves once per byte; bit k,
                // counted from the most significant, is shifted into the sign bit and the signed
                // shift spreads it, so 0x80 gives alpha 255 for k=0 and 0 for k=1.
                for (int j = 0; j < ace.Width; startpos++)
                {
                    for (int k = 0; k < 8; k++)
                    {
                          tab2 = (sbyte)((bufor[startpos]) << k);
                          texture.imageData[ace.bytesPerPixel * ace.Width * i + j * ace.bytesPerPixel + 3] = (byte)(tab2 >> 7);

                        j++;
                    }
                }
            }
        }	
         
	}
    else
    {
        //compressed

        int startpos = 216;
	
	// This layout starts after 216 bytes plus 4 (24 bpp) or 20 (32 bpp), then 4 bytes per halving
	// of Height, e.g. 9 steps and 36 bytes for Height 256.
	int size=ace.Height;

   
	if(ace.Bpp==24) startpos+=4;else
        startpos+=4+16;

        while (size!=0)
	
        {

        startpos += 4;
        size = size >> 1;
        }

    

	
	ushort mx1=0,mx2;
	byte Ch1A,Ch1B,Ch1C,Ch2A,ind1,ind2,ind3,ind4;
	byte mnA,mnB,mnC,mxA,mxB,mxC,mdA,mdB,mdC,ln1A,ln1B,ln1C,ln2A,ln2B,ln2C;
	ushort mod1,mod2;
	byte[] tlum=new byte[16];
    byte valdA=0x00,valdB=0x00,valdC=0x00;
    byte vmbpp = 0xff;
	
	for(int g=0;g<ace.Height;g+=4)
		for (int l = 0; l < ace.Width; l += 4)
		{
			// Each block is two little-endian 16-bit colors and four index bytes, one per block
			// row; the fourth byte goes into ind1 and fills row 3.
			Ch1A = bufor[startpos];
			startpos++;
			Ch1B = bufor[startpos];
			startpos++;
			Ch1C = bufor[startpos];
			startpos++;
			Ch2A = bufor[startpos];
			startpos++;
			ind2 = bufor[startpos];
			startpos++;
			ind3 = bufor[startpos];
			startpos++;
			ind4 = bufor[startpos];
			startpos++;
			ind1 = bufor[startpos];
			startpos++;
            mx1 = (ushort)(Ch1A + Ch1B * 256);
            mx2 = (ushort)(Ch1C + Ch2A * 256);
			
			// Each 5-6-5 field is widened to 8 bits by shifting it up and filling the low bits
			// from its own top bits, so 31 gives 248+7 = 255 and 63 gives 252+3 = 255; mx1 of
			// 0xF800 yields 255, 0, 0.
			mod1 = mx1;
			mnA = (byte)(mod1 >> 11);
			mnA <<= 3;
			valdA = (byte)(mod1 >> 13);
			mnA += valdA;
			mod1 = mx1;
			mod1 = (ushort)(mod1 << 5);
			mnB = (byte)(mod1 >> 10);
			mnB = (byte)(mnB << 2);
			valdB = (byte)(mod1 >> 14);
			mnB += valdB;
			mod1 = mx1;
			mod1 = (ushort)(mod1 << 11);
			mnC = (byte)(mod1 >> 11);
			mnC = (byte)(mnC << 3);
			valdC = (byte)(mod1 >> 13);
			mnC += valdC;

			mod2 = mx2;
			mxA = (byte)(mod2 >> 11);
			mxA = (byte)(mxA << 3);
			valdA = (byte)(mod2 >> 13);
			mxA = (byte)(mxA + valdA);
			mod2 = (ushort)(mx2 << 5);
			mxB = (byte)(mod2 >> 10);
			mxB = (byte)(mxB << 2);
			valdB = (byte)(mod2 >> 14);
			mxB = (byte)(mxB + valdB);
			mod2 = (ushort)(mx2 << 11);
			mxC = (byte)(mod2 >> 11);
			mxC = (byte)(mxC << 3);
			valdC = (byte)(mod2 >> 13);
			mxC = (byte)(mxC + valdC);

			// Interpolated colors, e.g. mn 255 and mx 0 give md 170, ln1 85 and ln2 127.
			mdA = (byte)((2 * mnA + mxA) / 3);
			mdB = (byte)((2 * mnB + mxB) / 3);
			mdC = (byte)((2 * mnC + mxC) / 3);
			ln1A = (byte)((mnA + 2 * mxA) / 3);
			ln1B = (byte)((mnB + 2 * mxB) / 3);
			ln1C = (byte)((mnC + 2 * mxC) / 3);
			ln2A = (byte)((mnA + mxA) / 2);
			ln2B = (byte)((mnB + mxB) / 2);
			ln2C = (byte)((mnC + mxC) / 2);
			// Each index byte holds four 2-bit codes, highest pair first: 0xE4 gives 3, 2, 1, 0.
			tlum[0] = ind2;
			tlum[0] = (byte)(tlum[0] >> 6);
			tlum[1] = (byte)(ind2 << 2);
			tlum[1] = (byte)(tlum[1] >> 6);
			tlum[2] = (byte)(ind2 << 4);
			tlum[2] = (byte)(tlum[2] >> 6);
			tlum[3] = (byte)(ind2 << 6);
			tlum[3] = (byte)(tlum[3] >> 6);
			tlum[4] = ind3;
			tlum[4] = (byte)(tlum[4] >> 6);
			tlum[5] = (byte)(ind3 << 2);
			tlum[5] = (byte)(tlum[5] >> 6);
			tlum[6] = (byte)(ind3 << 4);
			tlum[6] = (byte)(tlum[6] >> 6);
			tlum[7] = (byte)(ind3 << 6);
			tlum[7] = (byte)(tlum[7] >> 6);
			tlum[8] = ind4;
			tlum[8] = (byte)(tlum[8] >> 6);
			tlum[9] = (byte)(ind4 << 2);
			tlum[9] = (byte)(tlum[9] >> 6);
			tlum[10] = (byte)(ind4 << 4);
			tlum[10] = (byte)(tlum[10] >> 6);
			tlum[11] = (byte)(ind4 << 6);
			tlum[11] = (byte)(tlum[11] >> 6);
			tlum[12] = ind1;
			tlum[12] = (byte)(tlum[12] >> 6);
			tlum[13] = (byte)(ind1 << 2);
			tlum[13] = (byte)(tlum[13] >> 6);
			tlum[14] = (byte)(ind1 << 4);
			tlum[14] = (byte)(tlum[14] >> 6);
			tlum[15] = (byte)(ind1 << 6);
			tlum[15] = (byte)(tlum[15] >> 6);
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++)
				{
                    vmbpp = 255;
					// The raw 16-bit values choose the mode: if mx1 is greater, codes 2 and 3 take
					// the two thirds; otherwise code 2 takes the half and code 3 gives black with
					// alpha 0.
					if(mx1>mx2)
					{
						if(tlum[y*4+x]==0)
						{
							valdA=mnA;
							valdB=mnB;
							valdC=mnC;
                
						}
						if(tlum[y*4+x]==1)
						{
							valdA=mxA;
							valdB=mxB;
							valdC=mxC;
                
						}
						if(tlum[y*4+x]==2)
						{
							valdA=mdA;
							valdB=mdB;
							valdC=mdC;
						}
						if(tlum[y*4+x]==3)
						{
							valdA=ln1A;
							valdB=ln1B;
							valdC=ln1C;
						}
					}
					else
					{
						if(tlum[y*4+x]==0)
						{
							valdA=mnA;
							valdB=mnB;
							valdC=mnC;
                
						}
						if(tlum[y*4+x]==1)
						{
							valdA = mxA;
							valdB = mxB;
							valdC = mxC;
                
						}
						if(tlum[y*4+x]==2)
						{
							valdA=ln2A;
							valdB=ln2B;
							valdC=ln2C;
						}
						if(tlum[y*4+x]==3)
						{
							valdA=0x00;
							valdB=0x00;
							valdC=0x00;
							vmbpp=0x00;
						}
					}



            // Code x goes to column l+3-x, so each index byte's highest pair fills the block's
            // rightmost pixel; alpha is stored only for 32 bpp.
            texture.imageData[ace.bytesPerPixel*ace.Width*(g+y) + (l+3-x)*ace.bytesPerPixel ] = valdA;
			texture.imageData[ace.bytesPerPixel*ace.Width*(g+y) + (l+3-x)*ace.bytesPerPixel+1]=valdB;
			texture.imageData[ace.bytesPerPixel*ace.Width*(g+y) + (l+3-x)*ace.bytesPerPixel+2]=valdC;
			if(ace.Bpp==32)
            texture.imageData[ace.bytesPerPixel*ace.Width*(g+y) + (l+3-x)*ace.bytesPerPixel+3]=vmbpp;
            }
          
		}
	
	
	
	}
    return true;
}

        
	}
}
