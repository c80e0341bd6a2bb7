/*
 * Holds three flags a caller can set and read: a new best score, a new today best score and a new
 * avt score.
 */
using System.Security.Cryptography;

using UnityEngine;
using Firebase;
using Firebase.Auth;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

using DG.Tweening;
using Util;

public class InstantStat
{
    public bool newBestScore;
    public bool newTodayBestScore;
    public bool newAvtScore;
}
