/*
 * Fills an Fsfile from a text model buffer, using the FparseXML readers and one shared cursor.
 * Each reading method takes a count and then that many entries into a table on the object: points,
 * texture coordinates, normals, matrices, image names, textures, vertex states or primitive
 * states. odczytajlodd then walks the level-of-detail sections and builds complete vertices for
 * every primitive by looking up its indices in the point, normal and texture-coordinate tables, so
 * those three tables must be read first.
 */
namespace WindowsFormsApplication10
{
    public static class FsfileX
    {
        public static int odczytajpunkty(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            // The count is read as a float and cast to int. The array gets one slot more than the
            // count, and that last slot stays null, so loops must stop at the count.
            int iloscp = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.tpoints.points = new Fsfile.fpoint[iloscp + 1];
            for (int p = 0; p < iloscp; p++)
            {
                pliks.tpoints.points[p] = new Fsfile.fpoint();
                pliks.tpoints.points[p].x = (float)FparseXML.parsujr(bufor, ref ibufor);
                pliks.tpoints.points[p].y = (float)FparseXML.parsujr(bufor, ref ibufor);
                pliks.tpoints.points[p].z = (float)FparseXML.parsujr(bufor, ref ibufor);
            }
            return 0;
        }
        public static int odczytajuvpunkty(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            int iloscp = (int)FparseXML.parsujr(bufor, ref ibufor);
            // Same layout as the points, with two numbers per entry.
            pliks.tpoints.uv_points = new Fsfile.fpoint[iloscp + 1];
            for (int p = 0; p < iloscp; p++)
            {
                pliks.tpoints.uv_points[p] = new Fsfile.fpoint();
                pliks.tpoints.uv_points[p].x = (float)FparseXML.parsujr(bufor, ref ibufor);
                pliks.tpoints.uv_points[p].y = (float)FparseXML.parsujr(bufor, ref ibufor);
            }
            return 0;
        }
        public static int odczytajnormalne(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            int iloscp = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.tpoints.normals = new Fsfile.fpoint[iloscp + 1];
            for (int p = 0; p < iloscp; p++)
            {
                pliks.tpoints.normals[p] = new Fsfile.fpoint();
                pliks.tpoints.normals[p].x = (float)FparseXML.parsujr(bufor, ref ibufor);
                pliks.tpoints.normals[p].y = (float)FparseXML.parsujr(bufor, ref ibufor);
                pliks.tpoints.normals[p].z = (float)FparseXML.parsujr(bufor, ref ibufor);

            }
            return 0;
        }
        public static int odczytajmatrices(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            pliks.iloscm = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.macierz = new Fsfile.matrt[pliks.iloscm+1];
            for (int m = 0; m < pliks.iloscm; m++)
            {
                // Each matrix starts at its own '(' and holds 12 numbers, read in order into
                // param.
                while (bufor[ibufor] != '(')
                    ibufor += 2;
                pliks.macierz[m] = new Fsfile.matrt();
                for (int a = 0; a < 12; a++)
                {
                    pliks.macierz[m].param[a] = (float)FparseXML.parsujr(bufor, ref ibufor);
                }
            }
            return 0;
        }
        public static int odczytajimages(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            pliks.ilosci = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.image = new Fsfile.imgs[pliks.ilosci+1];
            for (int m = 0; m < pliks.ilosci; m++)
            {
                while (bufor[ibufor] != '(')
                    ibufor += 2;
                // Two characters are skipped from the '(', and the name runs up to the next space,
                // which is then removed, so "( abc.ace )" gives "abc.ace".
                ibufor += 4;
                int a = 0;
                pliks.image[m] = new Fsfile.imgs();
                pliks.image[m].name = null;
                do
                {
                    pliks.image[m].name += (char)bufor[ibufor];
                    ibufor += 2;
                    // Only the byte just appended is checked, so a name cannot contain a space and
                    // must be followed by one.
                    if (pliks.image[m].name[a] == ' ')
                    {
                        pliks.image[m].name = pliks.image[m].name.Remove(a);
                        break;
                    }
                    a++;
                } while (true);
            }
            return 0;
        }
        public static int odczytajtextures(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            pliks.ilosct = (int)FparseXML.parsujr(bufor, ref ibufor);
            // Unlike the tables above, the texture, vertex-state and primitive-state tables get
            // exactly count slots.
            pliks.texture = new Fsfile.text[pliks.ilosct];
            for (int m = 0; m < pliks.ilosct; m++)
            {
                while (bufor[ibufor] != '(')
                    ibufor += 2;
                pliks.texture[m] = new Fsfile.text();
                pliks.texture[m].image = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.texture[m].arg1 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.texture[m].arg2 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.texture[m].arg3 = (int)FparseXML.parsujr(bufor, ref ibufor);
            }
            return 0;
        }
        public static int odczytajvtx_states(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            // Here iloscv holds the number of vertex states.
            pliks.iloscv = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.vtxstate = new Fsfile.vtxs[pliks.iloscv];
            for (int v = 0; v < pliks.iloscv; v++)
            {
                while (bufor[ibufor] != '(')
                    ibufor += 2;
                pliks.vtxstate[v] = new Fsfile.vtxs();
                // The first field is read as hex and the next three as numbers; anything else
                // before the entry's ')' is skipped, and arg4 is set to zero.
                pliks.vtxstate[v].arg1 = FparseXML.parsuj16(bufor, ref ibufor);
                pliks.vtxstate[v].matrix = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.vtxstate[v].arg2 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.vtxstate[v].arg3 = (int)FparseXML.parsujr(bufor, ref ibufor);
                while (bufor[ibufor] != ')')
                    ibufor += 2;
                pliks.vtxstate[v].arg4 = 0;
            }
            return 0;
        }
        public static int odczytajprim_states(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            pliks.iloscps = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.primstate = new Fsfile.primst[pliks.iloscps];
            for (int p = 0; p < pliks.iloscps; p++)
            {
                while (bufor[ibufor] != '(')
                    ibufor += 2;
                pliks.primstate[p] = new Fsfile.primst();
                // The first field is read as hex; the eight numbers after it go to arg2, arg3,
                // tex_idx, arg5, vtx_state, alphatest, arg7 and arg8, in that order.
                pliks.primstate[p].arg1 = FparseXML.parsuj16(bufor, ref ibufor);
                pliks.primstate[p].arg2 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].arg3 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].tex_idx = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].arg5 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].vtx_state = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].alphatest = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].arg7 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.primstate[p].arg8 = (int)FparseXML.parsujr(bufor, ref ibufor);
            }
            return 0;
        }
        /// <summary>
        /// Needs tpoints' points, normals and uv_points already filled, because every vertex index
        /// is resolved through them.
        /// </summary>
        public static int odczytajlodd(byte[] bufor, ref int ibufor, Fsfile pliks)
        {
            string sekcja=null;
            int j, kp, n, w1, m, k, w4, o, p;
            int licz = 0;
            int r, w2, w;
            fvertex[] wierzin;

            sekcja = "lod_control";
            ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
            sekcja = "distance_levels";
            ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
            // Levels are read in order; each level's header, sub_objects and primitives are found
            // by name searches that start from the current cursor.
            pliks.iloscd = (int)FparseXML.parsujr(bufor, ref ibufor);
            pliks.distancelevel = new Fsfile.dist[pliks.iloscd];
            
            for(k=0;k<pliks.iloscd;k++)
            {
                pliks.distancelevel[k] = new Fsfile.dist();
                sekcja = "distance_level";
                ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                sekcja = "distance_level_header";
                ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                // The first header number is read only to advance the cursor, and w4 is reused
                // below.
                w4 = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.distancelevel[k].ilosch = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.distancelevel[k].hierarchia = new int[pliks.distancelevel[k].ilosch+1];
                for (j = 0; j < pliks.distancelevel[k].ilosch; j++)
                {
                    pliks.distancelevel[k].hierarchia[j] = (int)FparseXML.parsujr(bufor, ref ibufor);
                }
                // sub_objects
                sekcja = "sub_objects";
                ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                pliks.distancelevel[k].iloscs = (int)FparseXML.parsujr(bufor, ref ibufor);
                pliks.distancelevel[k].subobiekty = new Fsfile.sub[pliks.distancelevel[k].iloscs + 1];
                n = pliks.distancelevel[k].iloscs;
                //subobiekty
                for (j = 0; j < n; j++)
                {
                    pliks.distancelevel[k].subobiekty[j] = new Fsfile.sub();
                    sekcja = "sub_object";
                    ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                    // vertices
                    sekcja = "vertices";
                    ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                    w4 = (int)FparseXML.parsujr(bufor, ref ibufor);
                    kp = w4;
                    // Holds this subobject's vertices; primitives below refer to them by position,
                    // and the table is dropped once the subobject is done.
                    wierzin = new fvertex[kp];
                    for (p = 0; p < kp; p++)
                    {
                        //not used
                        wierzin[p].arg1 = (short)FparseXML.parsuj16(bufor, ref ibufor);
                        //point idx
                        wierzin[p].point = (int)FparseXML.parsujr(bufor, ref ibufor);
                        //normal_idx
                        wierzin[p].normal = (int)FparseXML.parsujr(bufor, ref ibufor);
                        //not used
                        wierzin[p].arg2 = (short)FparseXML.parsuj16(bufor, ref ibufor);
                        //not used
                        wierzin[p].arg3 = (short)FparseXML.parsuj16(bufor, ref ibufor);
                        // The value is cast to short, which keeps only its low 16 bits if it is
                        // larger.
                        wierzin[p].material = (short)FparseXML.parsujr(bufor, ref ibufor);
                        //uv_point
                        wierzin[p].uvpoint = (int)FparseXML.parsujr(bufor, ref ibufor);
                    }

                    //primitive

                    sekcja = "primitives";
                    ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                    // The primitives count includes prim_state_idx entries as well as primitive
                    // sections; licz counts only the primitive sections and replaces iloscc after
                    // the loop.
                    pliks.distancelevel[k].subobiekty[j].iloscc = (int)FparseXML.parsujr(bufor, ref ibufor);
                    pliks.distancelevel[k].subobiekty[j].czesci = new Fsfile.czes[pliks.distancelevel[k].subobiekty[j].iloscc+1];
                    licz = 0;
                    // w1 holds the state set by the latest prim_state_idx entry and starts at 0,
                    // so primitives before any such entry get state 0.
                    w1 = 0;
                    m = pliks.distancelevel[k].subobiekty[j].iloscc;
                    for (p = 0; p < m; p++)
                    {
                        //primitiv state
                        pliks.distancelevel[k].subobiekty[j].czesci[licz] = new Fsfile.czes();
                        // -1 means a primitive section follows, and any other value is a state
                        // index. A state entry's new czes at slot licz is replaced on the next
                        // pass, since licz does not advance.
                        w4 = FparseXML.sekcjap(bufor, ref ibufor);
                        if (w4 == -1)
                        {
                            pliks.distancelevel[k].subobiekty[j].czesci[licz].prim_state_idx = w1;
                            sekcja = "vertex_idxs";
                            ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                            pliks.distancelevel[k].subobiekty[j].czesci[licz].iloscv = (int)FparseXML.parsujr(bufor, ref ibufor);
                            pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki = new Fsfile.wie[pliks.distancelevel[k].subobiekty[j].czesci[licz].iloscv];
                            // Indices are stored back to front: for six indices a b c d e f, the
                            // slots hold f e d c b a, so triangle a b c ends up as c b a in the
                            // last three slots.
                            for (o = pliks.distancelevel[k].subobiekty[j].czesci[licz].iloscv - 1; o >= 0; o--)
                            {
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o] = new Fsfile.wie();
                                // Each index selects a local vertex entry, whose point, normal and
                                // uvpoint indices then pick values from tpoints; an index outside
                                // any table throws.
                                w4 = (int)FparseXML.parsujr(bufor, ref ibufor);
                                w2 = wierzin[w4].normal;
                                w = wierzin[w4].uvpoint;
                                r = wierzin[w4].point;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].vz = pliks.tpoints.points[r].z;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].vy = pliks.tpoints.points[r].y;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].vx = pliks.tpoints.points[r].x;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].nz = pliks.tpoints.normals[w2].z;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].ny = pliks.tpoints.normals[w2].y;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].nx = pliks.tpoints.normals[w2].x;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].ty = pliks.tpoints.uv_points[w].y;
                                pliks.distancelevel[k].subobiekty[j].czesci[licz].wierzcholki[o].tx = pliks.tpoints.uv_points[w].x;
                            }
                            // The contents of these two sections are not stored; the searches only
                            // move the cursor so that the next primitive is read after them.
                            sekcja = "normal_idxs";
                            ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                            sekcja = "flags";
                            ibufor = FparseXML.szukajsekcji(sekcja, bufor, ibufor);
                            licz++;
                        }
                        else
                            w1 = w4;
                    }
                    pliks.distancelevel[k].subobiekty[j].iloscc = licz;
                }
            }
            return 0;
        }
        /// <summary>
        /// Index data for one vertex from a vertices section; only point, normal and uvpoint are
        /// read back when primitives are built.
        /// </summary>
        struct fvertex
        {
            public short arg1;
            public int point;
            public int normal;
            public short arg2;
            public short arg3;
            public short material;
            public int uvpoint;
        }
    }
}
