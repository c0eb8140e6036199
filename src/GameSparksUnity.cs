/*
 * A Unity component that, when it starts, adds the DefaultPlatform component to its own
 * GameObject. While GameSparksSettings.PreviewBuild is true, it draws a preview-mode label on
 * every GUI pass.
 */
using UnityEngine;
using GameSparks.Core;

public class GameSparksUnity : MonoBehaviour
{
	public GameSparksSettings settings;

	void Start()
	{
		gameObject.AddComponent<GameSparks.Platforms.DefaultPlatform>();
	}

	void OnGUI()
	{
		if (GameSparksSettings.PreviewBuild)
		{
			// The Begin and End calls must stay paired in reverse order, or IMGUI layout fails.
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical();
			// FlexibleSpace takes up the height above, so the 200 by 25 label sits at the
			// bottom-left, 10 pixels in from the edge.
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(10);
			GUILayout.Label("GameSparks Preview mode", GUILayout.Width(200), GUILayout.Height(25));
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
