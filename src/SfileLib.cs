using System.Collections.Generic;

namespace WindowsFormsApplication10
{
    /// <summary>
    /// The shapes of the current model, each registered once under its pathid.
    /// </summary>
    public static class SfileLib
    {
        public static List<Fsfile> sfiles = new List<Fsfile>();

        public static void reset()
        {
            sfiles = new List<Fsfile>();
        }
        /// <summary>
        /// Returns the index of the shape path + name, loading its geometry when it is new, so
        /// path must end in a separator. A load failure reaches the caller and registers nothing.
        /// </summary>
        public static int addSfile(string path, string name)
        {
            Fsfile pliks = new Fsfile();
            pliks.init(path, name);
            for (int i = 0; i < sfiles.Count; i++)
            {
                if (sfiles[i].pathid == pliks.pathid) return i;
            }
            pliks.load(path + name);
            sfiles.Add(pliks);
            return sfiles.Count - 1;
        }
        /// <summary>
        /// Loads the textures of each shape not yet loaded into TexLib and marks it loaded.
        /// </summary>
        public static void loadAll()
        {
            foreach (Fsfile pliks in sfiles)
            {
                if (pliks.loaded == 1) continue;
                pliks.LoadTextures(pliks.sciezka);
                pliks.loaded = 1;
            }
        }
    }
}
