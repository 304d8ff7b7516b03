/*
 * One named boolean flag, written to the save file as "G:key=value" and read back from that line.
 */
using System;

namespace DragonTrap
{
    class GlobalVar
    {
        public string key;
        public bool value;

        public GlobalVar(string p_key, bool p_value)
        {
            key = p_key;
            value = p_value;
        }

        public void SetValue(bool p_value)
        {
            value = p_value;
        }

        public override string ToString()
        {
            return "G:"+key+"="+value.ToString();
        }

        /// <summary>
        /// Drops the first two characters and splits on '=', so a key must not contain '='. For
        /// example, "G:door=True" gives the key door and the value true.
        /// </summary>
        public static GlobalVar FromString(string str)
        {
            //Strip off 'G:'
            str = str.Substring(2);
            string[] split = str.Split('=');
            return new GlobalVar(split[0], Boolean.Parse(split[1]));
        }
    }

    
}
