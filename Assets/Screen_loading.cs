/*
 * Runs the loading screen's startup chain. NextLoadGooglePlayService configures and activates Play
 * Games and reports the outcome through Loader_led index 1. It then always proceeds to SignIn,
 * whose result arrives in AfterGooglePlayLoad. That method reports the result through Loader_led
 * index 2 and then starts the ad component. While the screen is active, the loader image spins
 * every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class Screen_loading : MonoBehaviour
{
    GameScreen thisScreen = GameScreen.Loading;
    public bool Active { get { return Manager.instance.currentScreen == thisScreen; } }
    private Manager manager { get { return Manager.instance; } }

    public GameObject loader;
    public Text loadStatus;
    public Image led0;
    public Image led1;
    public Image led2;
    public Image led3;
    public Sprite led_on;
    public Sprite led_off;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            // The loader turns a fixed 4 degrees per frame, so the spin speed follows the frame
            // rate.
            loader.transform.eulerAngles += new Vector3(0, 0, -4);
        }
    }

    #region Login

    public void NextLoadGooglePlayService()
    {
        try
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .RequestEmail()
                .RequestServerAuthCode(false)
                .RequestIdToken()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            manager.Loader_led(1, true);
        }
        catch (UnityException e)
        {
            Debug.LogError(e);
            manager.Loader_led(1, false);
        }
        finally
        {
            // SignIn runs in finally, so the chain continues even when initialisation threw.
            SignIn();
        }
    }

    public void AfterGooglePlayLoad(bool signed)
    {
        manager.Loader_led(2, signed);
        try
        {
            manager.Admob.Start_calledFromLoader();
        }
        catch (Exception)
        {
            manager.Admob.Start_calledFromLoader();
        }
    }

    void SignIn()
    {
        try {
            // A user who is already authenticated skips Authenticate and goes straight on with
            // true; otherwise Authenticate reports back later through AfterGooglePlayLoad.
            if (!PlayGamesPlatform.Instance.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.Authenticate(AfterGooglePlayLoad, false);
            }
            else
            {
                AfterGooglePlayLoad(true);
            }
        }
        catch (UnityException)
        {
            AfterGooglePlayLoad(false);
        }
    }

    #endregion
}
