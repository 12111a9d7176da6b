/*
 * Runs the main menu. On start it plays music if enabled, removes the ad object if ad removal was
 * bought, starts an analytics session and an ad SDK, and shows an interstitial after a delay. Most
 * buttons go through waitforSound, which plays a click, waits briefly, then loads mission
 * selection, opens the settings panel or opens a store page. The quit and settings panels are
 * loaded from Resources as children of this object, and Escape closes whichever is open or else
 * opens the quit panel.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUiController : MonoBehaviour {

    public GameObject adssObj;
    public AudioClip clickClip;


    void OnEnable()
    {
    }

    void OnDisable()
    {
    }


    /// <summary>
    /// This is the purchase callback, where product id 0 is ad removal. The flag it stores is read
    /// back by SetInitialPrefs on later starts.
    /// </summary>
    void PurchaseSuccesCb(int id)
    {
        if (id == 0)
        {
            PlayerPrefs.SetInt("AddsBought",1);
            if (adssObj!=null)
            Destroy(adssObj);
        }
    }
  
	// Use this for initialization
	void Start () {
		if (Constants.isMusicOn ()){
            audio.Play();
        }
        SetInitialPrefs();
        // Invoke finds methods by name at run time, so renaming a target breaks the delayed call
        // without a compile error.
        Invoke("faderOut", 0.6f);



        GameObject obj = GameObject.FindGameObjectWithTag("Admob");

        if (obj != null)
        {
         }


	    GoogleAnalyticsV3 googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
        if(googleAnalytics != null)
        {
            googleAnalytics.StartSession();
            googleAnalytics.LogScreen("MainMenu");
        }

        Invoke("showBanner",3.3f);
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
    }

    void SetInitialPrefs()
    {
        // The default is 0, so a fresh install keeps the ad object.
        int val = PlayerPrefs.GetInt("AddsBought", 0);
        if(val == 1)
            Destroy(adssObj);
    }

    void showBanner()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("Admob");

        if (obj != null)
        {
            // SendMessage calls the method on every component of the tagged object that has it. If
            // no object carries the tag, nothing is shown.
            obj.SendMessage("ShowInterstitial");
           
        }
    }

    public void Play()
    {
        StartCoroutine(waitforSound(0));
    }

    public void PlayFaderCompleteCB()
    {
        Application.LoadLevel("MissionSelection");
    }

    public void ratePressed()
    {
        StartCoroutine(waitforSound(2));
    }

    public void settingPressed()
    {
        StartCoroutine(waitforSound(1));
        
    }

    public void moreGamesPressed()
    {
        StartCoroutine(waitforSound(3));
    }

    public void CrossPressed()
    {
        if (Constants.isSoundOn())
        {
            audio.PlayOneShot(clickClip, 1.0f);
        }

        // The panel is parented here with zero local position and unit scale, so it sits at this
        // object's origin at normal size.
        GameObject obj  = (GameObject)Instantiate(Resources.Load("QuitUI"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);

		Show_ads ();
    }

    public void buyAddsPressed()
    {
   
        if (Constants.isSoundOn())
        {
            audio.PlayOneShot(clickClip, 1.0f);
        }
        
    }

    public void Game1Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gameone");
    }

    public void Game2Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gametwo");
    }

    public void Game3Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gamethree");
    }

    /// <summary>
    /// This coroutine is shared by the menu buttons. The 0.2 second wait lets the click start
    /// before the scene changes or a panel appears. Id 0 loads mission selection, 1 opens settings,
    /// 2 the rating page and 3 the developer page; any other id only plays the click.
    /// </summary>
    IEnumerator waitforSound(int id)
    {
		if(Constants.isSoundOn())
		{
	   		audio.PlayOneShot(clickClip,1.0f);
		}

       

        yield return new WaitForSeconds(0.2f);

        switch (id)
        {
            case 0:
                  Application.LoadLevel("MissionSelection");
	                break;

            case 1:
                GameObject settings = (GameObject)Instantiate(Resources.Load("Settings"));
                settings.transform.parent = this.transform;
                settings.transform.localPosition = new Vector3(0, 0, 0);
                settings.transform.localScale = new Vector3(1, 1, 1);

                break;

            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.thisgame");
                break;

            case 3:
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
                break;

        }
    }

    // Update is called once per frame
	void Update () 
    {     
        // Destroy takes effect at the end of the frame, so the next check still finds the quit
        // panel and does not reopen it on the same key press.
        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag("QuitUI") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("QuitUI"));
        }

        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag("QuitUI") == null && GameObject.FindGameObjectWithTag("Settings") == null)
        {
            CrossPressed();
        }

        // The check above needs Settings to be absent, so while settings is open, Escape only
        // closes it.
        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag("Settings") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("Settings"));
        }
        
        
	}

	void Show_ads()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Admob");
		
		if (obj != null)
		{
			
			obj.SendMessage("ShowInterstitial");
		}
	}
  


}
