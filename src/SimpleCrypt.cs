using UnityEngine;
using System;

/// <summary>
/// Simple static encryption tool for playerprefs
/// </summary>
public static class SimpleCrypt
{
    /// <summary>
    /// The seperator. change this and for each project for different obfuscation
    /// </summary>
    private static string[] stringSeparators = new string[] { "!#<031>?" , "#<029>!" , "#<920>#" , "#<820##" , "#<075>#" };

    private static string empty_string = "$%$";

    /// <summary>
    /// The debug enabled.
    /// </summary>
    private static bool debug_enabled = false;
	
	/// <summary>
	/// When false, values are stored as plain text. Data written with one setting is not read back
	/// correctly with the other.
	/// </summary>
	private static bool useEncrytion = true;

    /// <summary>
    /// Determines whether a playerprefs contains the specified key.
    /// </summary>
    /// <returns><c>true</c> if this instance has key the specified key; otherwise, <c>false</c>.</returns>
    /// <param name="key">Key.</param>
    public static bool HasKey(string key) {
        // Keys are stored as given; only values are encoded.
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// Sets the playerpref string.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetString(string key, string value) {
        if (debug_enabled) {
            Debug.Log("setstring key " + key + " value " + value);
        }

        string temporary_value = stringToASCII(value);
        // Every type ends up stored with PlayerPrefs.SetString, so these keys must be read through
        // this class rather than PlayerPrefs.GetInt or GetFloat.
        PlayerPrefs.SetString(key, temporary_value);       
    }

    /// <summary>
    /// Sets the playerpref float
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetFloat(string key, float value) {
        string temporary_value = floatToASCII(value);
        PlayerPrefs.SetString(key, temporary_value);
    }

    /// <summary>
    /// Sets the playerpref int
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetInt(string key, int value) {
        string temporary_value = intToASCII(value);
        PlayerPrefs.SetString(key, temporary_value);
    }

    /// <summary>
    /// Gets the playerpref string
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="key">Key.</param>
    public static string GetString(string key) {
        if (debug_enabled) {
            Debug.Log("getstring key " + key);
        }
        // A missing key reads as an empty string, which decodes to empty.
        return getStringFromASCII(PlayerPrefs.GetString(key));
    }

    /// <summary>
    /// Gets the playerpref string.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="key">Key.</param>
    /// <param name="default_value">Default_value.</param>
    public static string GetString(string key, string default_value) {
        if (debug_enabled) {
            Debug.Log("getstring key " + key + " default value " + default_value);
        }

        if (PlayerPrefs.HasKey(key)) {
            return getStringFromASCII(PlayerPrefs.GetString(key));
        } 
        return default_value; 
    }

    /// <summary>
    /// Gets the playerpref int.
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="key">Key.</param>
    public static int GetInt(string key) {
        if (debug_enabled) {
            Debug.Log("getint start " + key);
        }
        // A missing key decodes to empty, which is read as 0.
        return getIntFromASCII(PlayerPrefs.GetString(key));
    }

    /// <summary>
    /// Gets the playerpref int.
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="key">Key.</param>
    /// <param name="default_value">Default_value.</param>
    public static int GetInt(string key, int default_value) {
        if (debug_enabled) {
            Debug.Log("getint start " + key + " default value " + default_value);
        }
        if (PlayerPrefs.HasKey(key)) {
            if (debug_enabled) {
                Debug.Log("HAS KEY , VALUE IS " + PlayerPrefs.GetString(key));
            }
            return getIntFromASCII(PlayerPrefs.GetString(key));
        } else {
            if (debug_enabled) {
                Debug.Log(" NO KEY! RETURNING DEFAULT");
            }
            return default_value; 
        }
    }

    /// <summary>
    /// Gets the playerpref float.
    /// </summary>
    /// <returns>The float.</returns>
    /// <param name="key">Key.</param>
    public static float GetFloat(string key) {
        if (debug_enabled) {
            Debug.Log("getfloat start " + key);
        }
        // A missing key decodes to empty, and float.Parse throws FormatException on it. The
        // overload with a default avoids this.
        return getFloatFromASCII(PlayerPrefs.GetString(key));
    }

    /// <summary>
    /// Gets the playerpref float.
    /// </summary>
    /// <returns>The float.</returns>
    /// <param name="key">Key.</param>
    /// <param name="default_value">Default_value.</param>
    public static float GetFloat(string key, float default_value) {
        if (debug_enabled) {
            Debug.Log("getfloat start " + key);
        }
        if (PlayerPrefs.HasKey(key)) {
            return getFloatFromASCII(PlayerPrefs.GetString(key));
        }
        return default_value;
    }

    /// <summary>
    /// Floats to AS.
    /// </summary>
    /// <returns>The to AS.</returns>
    /// <param name="input">Input.</param>
    private static string floatToASCII(float input) {
        if (debug_enabled) {
            Debug.Log("floatToASCII start " + input);
        }
        // Written with ToString and read back with float.Parse, both in the current culture.
        return stringToASCII(input.ToString());
    }

    /// <summary>
    /// Ints to ASCII.
    /// </summary>
    /// <returns>The to ASCII.</returns>
    /// <param name="input">Input.</param>
    private static string intToASCII(int input) {
        if (debug_enabled) {
            Debug.Log("intToASCII start " + input);
        }
        return stringToASCII(input.ToString());
    }

    /// <summary>
    /// Longs to ASCII.
    /// </summary>
    /// <returns>The to ASCII.</returns>
    /// <param name="input">Input.</param>
    private static string longToASCII(long input) {
        if (debug_enabled) {
            Debug.Log("longToASCII start " + input);
        }
        return stringToASCII(input.ToString());
    }

    /// <summary>
    /// Strings to AS.
    /// </summary>
    /// <returns>The to AS.</returns>
    /// <param name="input">Input.</param>
    private static string stringToASCII(string input) {
		if (!useEncrytion){
			return input;
		}
		
        if (debug_enabled) {
            Debug.Log("stringToASCII start " + input + " input length " + input.Length);
        }
        // Each ASCII byte is written as its decimal code, with a random separator between codes.
        // Example: "12" becomes 49, a separator, then 50, such as "49#<029>!50". The same value
        // gives different stored text on each save. Characters outside ASCII are stored as '?'.
        bool first = true;
        string output = string.Empty;
        foreach (byte c in System.Text.Encoding.ASCII.GetBytes(input)) {
            if (first) {
                output += c.ToString();
                first = false;
            } else {
                // Decoding splits on all separators, so which one is drawn does not matter.
                int ssindex = Convert.ToInt32(UnityEngine.Random.Range(0, stringSeparators.Length-1)); 
                output += stringSeparators[ssindex] + c.ToString();
            }
        }
        return output;
    }

    /// <summary>
    /// Gets from ascii.
    /// </summary>
    /// <returns>The from ASCII.</returns>
    /// <param name="input">Input.</param>
    private static string getStringFromASCII(string input) {
		if (!useEncrytion){
			return input;
		}
        if (debug_enabled) {
            Debug.Log("getStringFromASCII start " + input + " length " + input.Length);
        }
        // Covers the missing-key case, where PlayerPrefs returns an empty string.
        if (input.Length == 0) {
            return string.Empty;
        }

        string output = string.Empty;
        // Every piece must parse as an int or int.Parse throws. Each code becomes one char.
        string[] all = input.Split(stringSeparators, StringSplitOptions.None);
        for (int i = 0; i < all.Length; i++) {
            if (debug_enabled) {
                Debug.Log("char : " + all[i]);
            }
            string temp = Convert.ToChar(int.Parse(all[i])).ToString();
            output += temp;  
        }
        return output;
    }
    /// <summary>
    /// Gets from ascii.
    /// </summary>
    /// <returns>The from ASCII.</returns>
    /// <param name="input">Input.</param>
    private static float getFloatFromASCII(string input) {
        if (debug_enabled) {
            Debug.Log("getFloatFromASCII " + input);
        }
        return float.Parse(getStringFromASCII(input));
    }
    /// <summary>
    /// Gets from ascii.
    /// </summary>
    /// <returns>The from ASCII.</returns>
    /// <param name="input">Input.</param>
    private static int getIntFromASCII(string input) {
        if (debug_enabled) {
            Debug.Log("getIntFromASCII " + input);
        }
        string calc = getStringFromASCII(input);
        // Empty means a missing key or a stored empty string; both read as 0.
        if (calc == string.Empty) {
            calc = "0";
        }
        return int.Parse(calc);
    }
    /// <summary>
    /// Gets from ascii.
    /// </summary>
    /// <returns>The from ASCII.</returns>
    /// <param name="input">Input.</param>
    private static long getLongFromASCII(string input) {
        if (debug_enabled) {
            Debug.Log("getLongFromASCII " + input);
        }
        return long.Parse(getStringFromASCII(input));
    }
}
