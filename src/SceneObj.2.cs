using System;
using System.Collections.Generic;

namespace WindowsFormsApplication10
{
    /// <summary>
    /// Base for viewable models; a plain instance draws and exports nothing.
    /// </summary>
    public class SceneObj
    {
        public int isinit = 0;
        public int loaded = 0;
        public string nazwa;
        public string sciezka;
        public string pathid;
        /// <summary>
        /// path must end in a separator: "a\b/" and "x.s" give pathid "a/b/x.s".
        /// </summary>
        public void  init(string path, string name)
        {
            nazwa = name;
            sciezka = path;
            pathid = (path.Replace("\\", "/")) +name;
            isinit = 1;
        }
        public virtual void renderuj()
        { 
    
        }
        public virtual void exportAsObj(ref List<Fobjfile.part> czesci)
        {

        }
        public virtual void exportAsMtl(System.IO.StreamWriter Tex,string sciezka, bool exporttexture)
        {
        }

        

    }
}
