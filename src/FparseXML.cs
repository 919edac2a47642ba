/*
 * Scans a text buffer stored as two bytes per character, reading only the first byte of each pair
 * and stepping the index by 2. The szukajsekcji overloads find a named section at the current
 * bracket depth and move past its opening '('. pominsekcje and pominsekcjec skip a bracketed
 * block, and odczytajtc, parsujr and parsuj16 read a string, a decimal number or a hex number.
 * Each call leaves the cursor where the next read should begin, so callers must make their reads
 * in the order the data appears.
 */
using System;

namespace WindowsFormsApplication10
{
    public static class FparseXML
    {
        /// <summary>
        /// Returns the index just after the '(' that follows the first depth-zero word equal to sh,
        /// ignoring case, or 0 if the buffer ends first; ibufor is passed by value, so the caller
        /// must take the result.
        /// </summary>
        public static int szukajsekcji(string sh, byte[] bufor, int ibufor)
        {
            byte tbyte;
            int tryb = 0;
            int sekcja = 0;
            string str = null;

            while (ibufor < bufor.Length)
            {
                tbyte = bufor[ibufor];
                ibufor += 2;
                // Depth is raised before the word is checked, so a word written directly against
                // its '(' is only compared after that bracket closes; names are found when a space
                // or similar byte separates them from the bracket.
                if (tbyte == '(') sekcja ++;
                if (tbyte == ')') sekcja --;
                if(sekcja > 0)
                {
                }
                else if (tbyte > 64)
                {
                    // Bytes above 64, such as letters and '_', extend the current word; any lower
                    // byte, including digits and '.', ends it.
                    tryb = 1;
                    str += (char)tbyte;
                }
                else
                {
                    if (tryb == 1)
                    {
                        // Stepping back over a '(' that ended the word lets the loop below find
                        // that same bracket as the section opening.
                        if (tbyte == '(') ibufor -= 2;
                        if (string.Equals(str, sh, StringComparison.OrdinalIgnoreCase))
                        {
                            // With no '(' before the end of the buffer, this loop indexes past it
                            // and throws IndexOutOfRangeException.
                            do
                            {
                                tbyte = bufor[ibufor];
                                ibufor += 2;
                                if (tbyte == '(')
                                {
                                    return ibufor;
                                }
                            } while (true);
                        }
                        str = null;
                        tryb = 0;
                    }
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Works like the first overload but for two names: returns 1 or 2 for whichever matches
        /// first, or -1 at the end of the buffer, and moves ibufor through the reference to just
        /// after the section's '('.
        /// </summary>
        public static int szukajsekcji(string sh1, string sh2, byte[] bufor, ref int ibufor)
        {
            byte tbyte;
            int tryb = 0;
            int sekcja = 0;
            string str = null;

            while (ibufor < bufor.Length)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                // Brackets only change depth while no word is being collected, so here a '('
                // directly after a name ends the word and is then found as its opening.
                if (tbyte == '(' && tryb == 0)
                    sekcja++;
                if (tbyte == ')' && tryb == 0) sekcja --;
                if(sekcja > 0)
                {
                }
                else if (tbyte > 64)
                {
                    tryb = 1;
                    str += (char)tbyte;
                }
                else
                {
                    if (tryb == 1)
                    {
                        if (tbyte == '(')
                            ibufor = ibufor - 2;
                        if (string.Equals(str, sh1, StringComparison.OrdinalIgnoreCase))
                        {
                            do
                            {
                                tbyte = bufor[ibufor];
                                ibufor = ibufor + 2;
                                if (tbyte == '(')
                                {
                                    return 1;
                                }
                            } while (true);
                        }
                        if (string.Equals(str, sh2, StringComparison.OrdinalIgnoreCase))
                        {
                            do
                            {
                                tbyte = bufor[ibufor];
                                ibufor = ibufor + 2;
                                if (tbyte == '(')
                                {
                                    return 2;
                                }
                            } while (true);
                        }
                        str = null;
                        tryb = 0;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the position in sh of the first name matched at depth zero, or -1 at the end of
        /// the buffer or once depth falls below -1, meaning the scan has run out past the section
        /// enclosing the start.
        /// </summary>
        public static int szukajsekcji(string[] sh, byte[] bufor, ref int ibufor)
        {
            byte tbyte;
            int tryb = 0;
            int sekcja = 0;
            string str = null;
            int i;

            while (ibufor < bufor.Length)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                if (tbyte == '(') sekcja ++;
                if (tbyte == ')') sekcja --;
                if(sekcja > 0)
                {
                }
                else if (sekcja < -1) return -1;
                else if (tbyte > 64)
                {
                    tryb = 1;
                    str += (char)tbyte;
                }
                else
                {
                    if (tryb == 1)
                    {
                        if (tbyte == '(')
                            ibufor = ibufor - 2;
                        for(i=0;i<sh.Length;i++)
                        {
                            if (string.Equals(str, sh[i], StringComparison.OrdinalIgnoreCase))
                            {
                                do
                                {
                                    tbyte = bufor[ibufor];
                                    ibufor = ibufor + 2;
                                    if (tbyte == '(')
                                    {
                                        return i;
                                    }
                                } while (true);
                            }
                        }
                        str = null;
                        tryb = 0;
                    }
                }
            }
            return -1;
        }


        //Pominięcie sekcji
        public static int pominsekcjec(byte[] bufor, ref int ibufor)
        {
            byte tbyte;
            int sekcja = 0;

            // Meant to start on a '(': it skips to the matching ')' and returns -1 with ibufor
            // just after it. Starting on any other byte returns -1 after consuming that one byte.
            // A ')' closing the enclosing section is stepped back over so the caller reads it
            // again, and 0 means the buffer ended inside the block.
            while (ibufor < bufor.Length)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                if (tbyte == '(') sekcja ++;
                if (tbyte == ')') sekcja --;
                if (sekcja > 0) { }
                else
                {
                    if (sekcja < 0) ibufor = ibufor - 2;
                    return -1;
                }
            }
            return 0;
        }
        // odczyt tekstu i liczby
        public static string odczytajtc(byte[] bufor, ref int ibufor)
        {
            // Skips bytes below '0' other than a quote. It then reads either a quoted string
            // without its quotes, leaving ibufor on the closing quote, or a bare word up to a
            // space or newline; an empty quoted string gives null.
            string sstr = null;
            while ((bufor[ibufor] < '0') & (bufor[ibufor] != '\"')) ibufor = ibufor + 2;
            if (bufor[ibufor] == '\"')
            {
                ibufor = ibufor + 2;
                while (bufor[ibufor] != '\"')
                {
                    sstr += (char)bufor[ibufor]; ibufor = ibufor + 2;
                }
            }
            else
            {
                while ((bufor[ibufor] != ' ') & (bufor[ibufor] != '\n'))
                {
                    sstr += (char)bufor[ibufor]; ibufor = ibufor + 2;
                }
            }
            return sstr;
        }
        public static float parsujr(byte[] bufor, ref int ibufor)
        {
            byte tbyte = 0;
            int i;
            // liczby po przecinku
            float liczba, dr;
            int skalaprzec = 1;
            int ujemna = 0;


            // Skips ahead until a '-' (45) or a digit (48 to 57); tbyte starts at 0, so at least
            // one byte is always read.
            while (!((tbyte >= 45) & (tbyte <= 45 | tbyte >= 48)) | tbyte > 57)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
            }

            liczba = 0;
            skalaprzec = 1;
            ujemna = 0;
            if (tbyte == 45)
            {
                ujemna = 1;
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
            }
            while ((tbyte > 47) & (tbyte < 58))
            {
                liczba = liczba * 10 + tbyte - 48;
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
            }
            // Either '.' or ',' starts the fraction, and each digit is divided by the next power
            // of ten, so ".25" adds 0.2 and then 0.05.
            if ((tbyte == 46) | (tbyte == 44))
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                while ((tbyte > 47) & (tbyte < 58))
                {
                    skalaprzec = skalaprzec * 10;
                    dr = tbyte;
                    liczba = liczba + (dr - 48) / skalaprzec;
                    tbyte = bufor[ibufor];
                    ibufor = ibufor + 2;
                }
            }
            // Subtracting twice negates, as in 1.5 - 1.5 - 1.5 = -1.5; the sign is applied before
            // the exponent, which only scales the value.
            if (ujemna == 1)
                liczba = liczba - liczba - liczba;
            // The exponent is applied by repeated multiplying or dividing by 10; tracing "-1.5e2"
            // gives the value -1.5, exponent 2 and result -150.
            if (tbyte == 'E' | tbyte == 'e')
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                if (tbyte == 45)
                {
                    ujemna = 1;
                    tbyte = bufor[ibufor];
                    ibufor = ibufor + 2;
                }
                else
                    ujemna = 0;
                skalaprzec = 0;
                while ((tbyte > 47) & (tbyte < 58))
                {
                    skalaprzec = skalaprzec * 10 + tbyte - 48;
                    tbyte = bufor[ibufor];
                    ibufor = ibufor + 2;
                }
                if (ujemna == 1)
                {
                    for (i = 0; i < skalaprzec; i++)
                    {
                        liczba /= 10;
                    }
                }
                else
                {
                    for (i = 0; i < skalaprzec; i++)
                    {
                        liczba *= 10;
                    }
                }
            }
            // Every read leaves ibufor past the byte that ended the number; stepping back makes
            // that byte the next one read.
            ibufor = ibufor - 2;

            return liczba;
        }
        public static int parsuj16(byte[] bufor, ref int ibufor)
        {
            byte tbyte = 0;
            byte tbyteold = 0;

            // Waits for a hex digit whose preceding byte is a space, so hex-looking letters inside
            // a word are passed over.
            while (!((tbyte >= '0' & tbyte <= '9' | tbyte >= 'A' & tbyte <= 'F' | tbyte >= 'a' & tbyte <= 'f') & tbyteold == ' '))
            {
                tbyteold = tbyte;
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
            }

            int liczba = 0;
            while ((tbyte >= '0' & tbyte <= '9' | tbyte >= 'A' & tbyte <= 'F' | tbyte >= 'a' & tbyte <= 'f'))
            {
                // Letters are mapped onto the bytes after '9', so the shared subtraction of 48
                // yields 10 to 15: for "ff", each 'f' gives 15, and the result is 15 * 16 + 15 =
                // 255.
                if (tbyte > 96)
                    tbyte = (byte)(tbyte - 87 + '0');
                else if (tbyte > 64)
                    tbyte = (byte)(tbyte - 55 + '0');

                liczba = liczba * 16 + tbyte - 48;
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
            }

            ibufor = ibufor - 2;
            return liczba;
        }
        // pominięcie sekcji
        public static int pominsekcje(byte[] bufor, ref int ibufor)
        {
            byte tbyte;
            int sekcja = 0;

            // Expects to start inside a section, after its '(': returns 0 with ibufor just after
            // the ')' that closes it, or -3 on a zero byte. Nothing checks the buffer length, so
            // one of these must occur before the end.
            while (true)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                if (tbyte == 0) return -3; // brak konca
                if (tbyte == '(') sekcja ++;
                if (tbyte == ')') sekcja --;
                if (sekcja < 0) return 0;
            }
        }

        /// <summary>
        /// Reads the next depth-zero word of a primitives list. If the word is exactly
        /// prim_state_idx (case matters here), the number after it is returned; any other word
        /// advances past its '(' and returns -1, and -3 means the buffer ended.
        /// </summary>
        public static int sekcjap(byte[] bufor, ref int ibufor)
        {
            byte tbyte;
            int tryb = 0;
            int sekcja = 0;
            string str = null;

            while (ibufor < bufor.Length)
            {
                tbyte = bufor[ibufor];
                ibufor = ibufor + 2;
                if (tbyte == '(') sekcja ++;
                if (tbyte == ')') sekcja --;
                if(sekcja > 0)
                {
                }
                else if (tbyte > 65)
                {
                    tryb = 1;
                    str += (char)tbyte;
                }
                else
                {
                    if (tryb == 1)
                    {
                        if (str == "prim_state_idx")
                        {
                            // parsujr returns a float, and the cast truncates it to the index.
                            return (int)FparseXML.parsujr(bufor, ref ibufor);
                        }
                        else
                        {
                            do
                            {
                                tbyte = bufor[ibufor];
                                ibufor = ibufor + 2;
                                if (tbyte == '(')
                                {
                                    return -1;
                                }
                            } while (true);
                        }
                    }
                }
            }
            return -3;
        }

    }
}
