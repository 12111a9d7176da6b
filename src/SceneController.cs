/*
 * Runs one level. Awake picks the level data for the selected level, positions the player, camera
 * and helicopter arrow, and sets the time limit; Start places the car and begins a timed startup
 * chain that ends in startGame. After that, Update counts down to GameOver while incrementRescued
 * raises rescue progress, lightens the smoke at thresholds and completes the level at 100. Both
 * endings hide the controls, show their UI and log an analytics event.
 */
using UnityEngine;
using System.Collections;

public class SceneController : MonoBehaviour {

    public float startTime;
    public float elapsedTime;
    public float remainingTime;
    /// <summary>
    /// This is in seconds and is replaced in Awake by 60 times the level's levelTime, so a
    /// levelTime of 5 gives 300.
    /// </summary>
    public float totalTime = 300;
    
    bool isGameOver;
    bool isGameStarted;
    bool isGameCompleted;

    /// <summary>
    /// This is a percentage raised by 0.1 on each incrementRescued call, so 1000 calls reach 100.
    /// </summary>
    public float rescued;
    public UILabel lbl;

    public GameObject cameraSwitcher;

    public GameObject firstCam;
    public UIController uiController;

    public LevelMetaGamePlay[] levelMetas;
    public LevelMetaGamePlay currentLevelsMeta;

    HeliController heliCont;
    public int levelNO;


    void setPOS()
    {
    }

    public void setPlayerPos_()
    {
        // This uses the spawn point playerPos_O, while Awake uses playerPOs.
        Singleton<UniversalController>.Instance.ref_playerParent.transform.position = currentLevelsMeta.playerPos_O.transform.position;
        Singleton<UniversalController>.Instance.ref_playerParent.transform.rotation = currentLevelsMeta.playerPos_O.transform.rotation;
    }

    void Awake()
    {
         Singleton<GameController>.Instance.sceneContoller = this;

         if (levelMetas.Length > 0)
         {
             // SelectedLevel is 1-based, so level 1 uses levelMetas[0].
             currentLevelsMeta = levelMetas[Singleton<GameController>.Instance.SelectedLevel - 1];
             currentLevelsMeta.gameObject.SetActive(true);

             //set Player position based in current level
             Singleton<UniversalController>.Instance.ref_playerParent.transform.position = currentLevelsMeta.playerPOs.transform.position;
             Singleton<UniversalController>.Instance.ref_playerParent.transform.rotation = currentLevelsMeta.playerPOs.transform.rotation;

             //sett level time in current level
             totalTime = 60 * currentLevelsMeta.levelTime;
         }

         heliCont = FindObjectOfType<HeliController>();
         // The helicopter's arrow turns toward this target every frame.
         heliCont.target = currentLevelsMeta.target.gameObject;

        StartCoroutine(loadInitialScene());     

    }

    // Use this for initialization
    void Start()
    {

        //set Car position 
        Singleton<UniversalController>.Instance.ref_carController.transform.position = currentLevelsMeta.fireCarPOs.transform.position;
        Singleton<UniversalController>.Instance.ref_carController.transform.rotation = currentLevelsMeta.fireCarPOs.transform.rotation;
      

        // Startup chain: 2.4 s after Start the loading screen hides, and 3.5 s later startGame
        // begins the countdown, about 5.9 s in total.
        Invoke("waitForLoading", 2.4f);

        GoogleAnalyticsV3 googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
        if(googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Game Play");
        }
    }

    IEnumerator loadInitialScene()
    {
        firstCam.transform.position = currentLevelsMeta.firstcamTransform.position;
        firstCam.transform.eulerAngles = currentLevelsMeta.firstcamTransform.eulerAngles;
        yield return new WaitForSeconds(0.1f);


    }

    void waitForLoading()
    {
        uiController.hideLoading();
        Invoke("startGame", 3.5f);
    }

    public void startGame()
    {
        // The countdown in Update is measured from this moment, so the loading delays do not use
        // up level time.
        startTime = Time.time;
        isGameStarted = true;
        cameraSwitcher.SendMessage("DoFade");
        cameraSwitcher.SendMessage("activeCarControlls");
        // The time label refreshes every half second rather than every frame, and GameOver cancels
        // it.
        InvokeRepeating("showTime", 0f, 0.5f);
        uiController.showControls();
		Invoke ("showTut", 2f);
    }

	void showTut(){

    }

    public void incrementRescued()
    {

        //If Game is already completed then dont add to rescue.
        if (isGameCompleted) 
        {
            return;
        }

        rescued = rescued + 0.1f;



        //Smoke remove
        if (rescued >= 50)
        {
            // Each threshold is checked on every call, so once it is passed, every later call
            // repeats that stage of Reduce.
            currentLevelsMeta.Reduce(1);
        }


        if (rescued >= 80)
        {
            currentLevelsMeta.Reduce(2);
        }

        if (rescued >= 95)
        {
            currentLevelsMeta.Reduce(3);
        }


        // Convert.ToInt16 rounds to the nearest integer, with halves going to even, so 49.6 shows
        // as 50.
        uiController.setRescuedVal(System.Convert.ToInt16(rescued));


        //100% rescued So Game Is Completed ,so show Game Won UI
        if (rescued >= 100)
        {
            // Setting this first makes later calls return early and stops the countdown in Update.
            isGameCompleted = true;
            uiController.ShowLevelCompleteUI();
             GetComponent<HideController>().hideControls();

             GoogleAnalyticsV3 googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
             if(googleAnalytics != null)
             {
                 googleAnalytics.LogEvent(new EventHitBuilder()
                    .SetEventCategory("LevelStatus")
                    .SetEventAction("Completed")
                    .SetEventLabel(string.Empty)
                    .SetEventValue(Singleton<GameController>.Instance.SelectedLevel)
                    );
             }

             
        }

    }
    public void showTime()
    {
      
        uiController.setTime(getTimeString(remainingTime));
    }
    public void hideGameOverControls()
    {
        uiController.HideGameOverControls();
        
    }

    public void GameOver()
    {
        // This stops the half-second label refresh started in startGame.
        CancelInvoke("showTime");

        isGameOver = true;
        uiController.ShowGameOverUI();
        GetComponent<HideController>().hideControls();

        GoogleAnalyticsV3 googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
         if(googleAnalytics != null)
         {
             googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("LevelStatus")
                .SetEventAction("Failed")
                .SetEventLabel(string.Empty)
                .SetEventValue(Singleton<GameController>.Instance.SelectedLevel)
                );
         }
    }

    void Update()
    {

        //Return if  game is not started or game is over or game is completed
        if (!isGameStarted || isGameOver || isGameCompleted)
        {
           return;
        }

        if (isGameStarted)
        {
	        // For example, a totalTime of 300 with 120 s passed since startGame leaves 180.
	        elapsedTime = Time.time - startTime;
	        remainingTime = totalTime - elapsedTime;
	
	        // Once this fires, GameOver sets isGameOver, so the early return above keeps it from
	        // firing again.
	        if (remainingTime <= 0){
               //  GameOver.
                uiController.setTime(getTimeString(0));

                GameOver();
           }
        }
    }

    string getTimeString(float t)
    {
        // Examples: 125.7 gives "02:05", 45 gives " 00:45" and 7 gives " 00:07".
        int tInt = Mathf.FloorToInt(t);
        string str = string.Empty;

        // Integer division gives whole minutes and modulo the leftover seconds, so 125 gives 2 and
        // 5.
        if (tInt/60 > 0)
        {
            str = "0" + tInt / 60 + ":" + tInt % 60;

            //if time < 10 then use below
            if ((tInt % 60) < 10)
            {
                str = "0" + tInt / 60 + ":" + "0" + tInt % 60;
					}
        }
        else
        {
            str = " 00:" + tInt;

            //if time < 10 then use below
            if (tInt < 10)
            {
                str = " 00:" + "0" + tInt;
            }
        }

        return str;
    }
}
