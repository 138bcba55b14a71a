/*
 * Loads scene prefabs from Resources by type name under this object, or reuses one found with
 * FindObjectOfType. GoToScene shows the target and then destroys every other BaseScene; popups add
 * a scene beside the others, while CloseScene and RestartScenes destroy them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scenes : MonoBehaviour {

	public Camera HomeCamera;

	public void Init()
	{
		DisableAllScenes ();
	}

	public void GoToScene<T>() where T : BaseScene
	{
		StartCoroutine (DisableAndGoToScene<T> ());
	}

	IEnumerator DisableAndGoToScene<T>() where T : BaseScene
	{
		bool wait = false;

		yield return new WaitForEndOfFrame ();

		//let the other scene showup for a 1 frame
		ShowScene<T> ();

		//Wait for it to load
		while (!wait)
		{
			if (GameObject.FindObjectOfType<T> () != null) 
			{
				wait = true;
			}
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForEndOfFrame ();

		// Others are destroyed only after the target has existed for a frame, so it is on screen
		// before they go.
		DisableAllScenesExceptScene<T>();

	}

	public void PopupAndShowScene<T>() where T : BaseScene
	{
		StartCoroutine (WaitAndPopupScene<T> ());
	}

	public void PopupAndHideScene<T>() where T : BaseScene
	{
		StartCoroutine (WaitPopupAnidHideSnene<T> ());
	}

	IEnumerator WaitAndPopupScene<T>() where T : BaseScene
	{
		yield return new WaitForEndOfFrame();
		ShowScene<T> ();
	}

	public void CloseScene<T>() where T : BaseScene
	{
		BaseScene scene = GameObject.FindObjectOfType<T> ();

		if (scene != null) 
		{
			scene.SetViewActive (false);
			Destroy(scene.gameObject);
		}
	}

	void DisableAllScenes()
	{
		BaseScene[] scenes = FindObjectsOfType<BaseScene> ();
		foreach (BaseScene script in scenes) 
		{
			Destroy(script.gameObject);
		}
	}

	void DisableAllScenesExceptScene<T>() where T : BaseScene
	{
		BaseScene[] scenes = FindObjectsOfType<BaseScene> ();

		foreach (BaseScene script in scenes) 
		{
			// Comparing simple names means a subclass of T with another name is still destroyed.
			if (script.GetType ().Name == typeof(T).Name) 
			{
				continue;
			}
			Destroy (script.gameObject);
		}
	}

	void ShowScene<T>() where T : BaseScene
	{
		BaseScene scene = GameObject.FindObjectOfType<T> ();

		if (scene == null) 
		{
			// T's class name gives both path and object name, e.g. a type MenuScene loads
			// Prefabs/Scenes/MenuScene.
			GameObject newPrefab = Instantiate (Resources.Load ("Prefabs/Scenes/" + typeof(T).Name), transform, false) as GameObject;
			newPrefab.name = typeof (T).Name;
			newPrefab.GetComponentInChildren<BaseScene> ().SetViewActive (true);
			// If no Canvas is found under the prefab, m_canvas's own Canvas gets the main camera;
			// otherwise every child canvas does.
			if (newPrefab.GetComponentInChildren<Canvas> () == null) 
			{
				newPrefab.GetComponentInChildren<BaseScene> ().m_canvas.GetComponent<Canvas> ().worldCamera = Camera.main;
			} 
			else 
			{
				foreach (Canvas cv in newPrefab.GetComponentsInChildren<Canvas> ()) 
				{
					cv.worldCamera = Camera.main;
				}
			}
		}
		else
		{
			scene.SetViewActive (true);
		}
	}

	IEnumerator WaitPopupAnidHideSnene<T>() where T : BaseScene
	{
		BaseScene scene;

		yield return new WaitForEndOfFrame();

		scene = GameObject.FindObjectOfType<T> ();

		if (scene == null) 
		{
			GameObject newPrefab = Instantiate (Resources.Load ("Prefabs/Scenes/" + typeof(T).Name), transform, false) as GameObject;
			newPrefab.name = typeof (T).Name;
			// This hides the canvas without SetViewActive, so no hook runs; the inactive canvas is
			// then skipped by GetComponentInChildren, sending control to the m_canvas branch.
			newPrefab.GetComponentInChildren<BaseScene> ().m_canvas.SetActive (false);
			if (newPrefab.GetComponentInChildren<Canvas> () == null) 
			{
				newPrefab.GetComponentInChildren<BaseScene> ().m_canvas.GetComponent<Canvas> ().worldCamera = Camera.main;
			} 
			else 
			{
				foreach (Canvas cv in newPrefab.GetComponentsInChildren<Canvas> ()) 
				{
					cv.worldCamera = Camera.main;
				}
			}
		}
		else
		{
			scene.SetViewActive (true);
		}
	}

	public void RestartScenes()
	{
		DisableAllScenes (); 
		// After destroying every scene, re-initializes the GameMgr singleton.
		Singleton<GameMgr>.Instance.Init();
	}
}
