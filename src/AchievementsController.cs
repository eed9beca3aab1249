/*
 * Keeps a list of achievement assets and publishes the component through a static instance that
 * Awake assigns, so other scripts reach it without a lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class AchievementsController : MonoBehaviour {
    public static AchievementsController instance;

    public List<AchievementSO> achievements;

    void Awake () {
        instance = this;
    }

    void GetAchievementsFromGooglePlay(){
    }

    void GetAchievementsFromApple(){}

    public void IncrementAchievement(string id){}

	public void UnlockAchievement(string id){}
}
