/*
 * Debug helpers: a print method with an empty body, and a logged list of every loaded texture's
 * name.
 */
using UnityEngine;

public class Debugger
{
    public static void Print(object output)
    {
    }

    public static void ListLoadedTextures()
    {
        Object[] textureArray = Resources.FindObjectsOfTypeAll(typeof(Texture));
        string fullContent = string.Empty;
        for (int i = 0; i < textureArray.Length; i++)
        {
            if (textureArray[i].name == string.Empty)
            {
                continue;
            }

            // Numbers keep the array index, so skipped unnamed textures leave gaps.
            fullContent += (i).ToString () + ". " + textureArray [i].name + "\n";

            // The output is split only once, and only when entry 500 has a name.
            if (i == 500)
            {
                Debug.Log (fullContent);
                fullContent = string.Empty;
            }
        }

        Debug.Log(fullContent);
    }
}
