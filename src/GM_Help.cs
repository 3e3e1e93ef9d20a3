/*
 * Switches between two help pages and polls the Escape key from a coroutine. Escape on page one
 * leaves for the main scene; otherwise it returns to page one.
 */
using UnityEngine;
using System.Collections;

public class GM_Help : MonoBehaviour {


	public GameObject Help1;
	public GameObject Help2;
	
	private WaitForSeconds wfs;
	
	// Use this for initialization
	void Start () {
		wfs = new WaitForSeconds( 0.01f );
		StartCoroutine( WatchEscape() );
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void GoToMain()
	{
		Application.LoadLevel("0");
	}
	
	public void GoHelp2()
	{
		Help1.SetActive(false);
		Help2.transform.localPosition = new Vector3(0,0,0 );
		Help2.SetActive(true);
	}
	
	public void GoHelp1()
	{
		Help1.SetActive(true);
		Help2.SetActive(false);
	}
	
	IEnumerator WatchEscape()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if (Help1.activeInHierarchy)
			{
				GoToMain();
			}
			else
			{
				GoHelp1();
			}
		}

		// WaitForSeconds counts scaled time and would never finish at timeScale 0, so a one-frame
		// wait is used instead.
		if (Time.timeScale != 0)
			yield return wfs;
		else
			yield return null;
		
		
		// Each pass starts a new coroutine rather than looping, so checks go on until the object
		// is gone.
		StartCoroutine(WatchEscape());
	}
}
