/*
 * Counts frames over intervals of at least one second of real time. It then writes the average
 * frame rate and frame time to a hidden GUIText object, which is created on the first report and
 * destroyed when the component is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowFps : MonoBehaviour
{
    private GUIText gui;

    private float updateInterval = 1;
    private double lastInterval;
    private int frames = 0;

    public void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    public void OnDisable()
    {
        if (gui) DestroyImmediate(gui.gameObject);
    }

    public void Update()
    {
        frames++;
        float time = Time.realtimeSinceStartup;
        if (time > lastInterval + updateInterval) {
            if (!gui) {
                GameObject go = new GameObject("FPS Display", typeof(GUIText));
                go.hideFlags = HideFlags.HideAndDontSave;
                go.transform.position = new Vector3(0, 0, 0);
                gui = go.guiText;
                gui.pixelOffset = new Vector2(5, 55);
                gui.fontSize = 40;
            }
            // Real time ignores Time.timeScale. For example, 60 frames over 1.0 s gives 60 fps and
            // 16.7 ms, and the Max keeps the next division finite when fps is zero.
            float fps = (float)(frames / (time - lastInterval));
			
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);			
			gui.text = ms.ToString("f1")+"ms "+fps.ToString("f2") + "FPS";			
            frames = 0;
            lastInterval = time;
        }
    }
}
