/*
 * Reads a delimited text file into a jagged array of string cells, one row per line, shaped like
 * the object[][] that the Data constructor takes. Empty fields become the blank marker " ", except
 * in the first line, where they stay null.
 */
using System;
using System.IO;
using System.Data.SqlClient;

namespace WinForm.Parse
{
    internal class Parse
    {
        private String _fileName;
        private Object[][] _text;

        public Parse(String fileName)
        {
            _fileName = fileName;
        }

        public void createText(char symbol)
        {
            // The first line fixes the field count for every row: its delimiter count plus one, so
            // A,B,C gives three. A later line with more fields throws IndexOutOfRangeException,
            // and a shorter one leaves its trailing cells null. An empty file throws on line[0].
            String[] line = File.ReadAllLines(_fileName);
            _text = new Object[line.Length][];

            int number = 0;
            for (int i = 0; i < line[0].Length; i++)
            {
                if (line[0][i] == symbol)
                {
                    number++;
                }
            }
            number = number + 1;
            
            for (int i = 0; i < line.Length; i++)
            {
                _text[i] = new Object[number]; 
            }

            for (int i = 0; i < line.Length; i++)
            {
                int position=0;
                int field=0;
                // After each field, position stops on the delimiter, and the shared increment at
                // the end steps past it.
                while (position < line[i].Length)
                {
                    if (line[i][position] == symbol)
                    {
                        if (i != 0) _text[i][field] = " ";
                        if (position == line[i].Length - 1)
                        {
                            if (field != _text[i].Length - 1) _text[i][field + 1] = " ";
                        }
                    }
                    else 
                        if (line[i].IndexOf(symbol, position) != -1)
                        {
                            _text[i][field] = line[i].Substring(position, line[i].IndexOf(symbol, position) - position);
                            position = line[i].IndexOf(symbol, position);
                            if ((position == line[i].Length - 1) && (field == _text[i].Length - 2))
                            {
                                _text[i][field + 1] = " ";
                            }
                        }
                        else
                        {
                            if (line[i].Substring(position, line[i].Length - position) != null)
                            {
                                _text[i][field] = line[i].Substring(position, line[i].Length - position);
                            }
                            else
                                _text[i][field] = " ";                            
                            position = line[i].Length;
                        }
                    position++; field++;                  
                }
            }  
   
        }

        public Object[][] Text
        {
            get 
            { 
                return _text; 
            }
        }
 
    }
}
