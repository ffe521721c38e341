/*
 * Treats the texture on targetGui as the pause state: clicks swap the two textures, and Update
 * sets Time.timeScale to 0 or 1 to match.
 */
using UnityEngine;

public class PauseUnpause : MonoBehaviour
{
    public GUITexture targetGui;
    public Texture2D pauseTex;
    public Texture2D unpauseTex;

    public void Awake()
    {
        targetGui.texture = pauseTex;
    }

    public void Update()
    {
        // If the texture is neither of the two, timeScale is left unchanged.
        if (targetGui.texture == unpauseTex)
        {
            Time.timeScale = 0;
        }
        else if (targetGui.texture == pauseTex)
        {
            Time.timeScale = 1;
        }
    }

    public void OnMouseDown()
    {
        if (targetGui.texture == pauseTex)
        {
            targetGui.texture = unpauseTex;
        }
        else if (targetGui.texture == unpauseTex)
        {
            targetGui.texture = pauseTex;
        }
    }
}
