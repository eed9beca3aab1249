/*
 * Loads a native ad through the Google Mobile Ads AdLoader and shows its icon, big image, star
 * rating and texts as a full-screen interstitial when asked. RequestNativeAd starts a load, and
 * the two load handlers only store the ad or raise a flag. Update then copies the ad's content
 * into fields and sets Constants.hasNativeIntestitialReady, or schedules a retry three seconds
 * later. ShowNativeInterstitialAd should run only after that: it registers the collider objects
 * with the ad, writes texts and sprites into the UI and activates nativeObject. Clicks are found
 * by raycasting from HudCamera, and CloseThisAd hides the view, reports the close and requests the
 * next ad.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class NativeInterstitialController : MonoBehaviour
{
	/// <summary>
	/// Assigned only when native ads are enabled; otherwise Awake deactivates the object and
	/// returns first.
	/// </summary>
	public static NativeInterstitialController instance;

	public GameObject nativeObject;
	string currentLocation;
	bool isNativeAdLoaded;
	bool isNativeAdFullyLoaded;
	bool isNativeAdFailed;

	[Header("Click Controll")]
	public Camera HudCamera;
	/// <summary>
	/// Name of the object under the pointer at press, compared with the name found at release.
	/// </summary>
	string rez2dKamera;

	public GeneralGameSettingsSO generalSettings;

	string adId = string.Empty;

	private AdLoader adLoader;
	private UnifiedNativeAd nativeAd;

	// native content
	public List<Texture2D> textures;
	public Texture2D icon;
	string adTitleTextInterstitial;
	string adCallToActionTextInterstitial;
	string adDescriptionTextInterstitial;

	public GameObject starHolder;
	public Image starFillImage;

	[Header("Native Objects")]
	public Image iconUIImage;
	public Image bigUIImage;
	public Text callToActionTXT;
	public Text callToActionTXTback;
	public Text titleTXT;
	public Text descriptionTXT;


	[Header("ColliderObjects")]
	public GameObject cta;
	public GameObject ico;
	public GameObject adchoice;
	public GameObject bigImage;
	public GameObject headlineText;
	public GameObject bodyText;


	[SerializeField] float heightBigImage = 642;
	[SerializeField] float widthBigImage = 1536;


	private void Awake()
	{
		if (!generalSettings.enableNativeAds)
		{
			gameObject.SetActive(false);
			return;
		}

		instance = this;
	}

	void Start()
	{
		string appId = "YOUR_ADMOB_APP_ID";
		adId = "YOUR_NATIVE_AD_UNIT_ID";

		MobileAds.Initialize(appId);
		RequestNativeAd();


		float resw = Screen.width;
		float resh = Screen.height;

		float odnos = resw / resh;
		float minOdnos = 0.75f;   // 3 / 4

		// Widens the image box by the screen's aspect ratio relative to 3/4; on a 1080x1920 screen
		// odnos is 0.5625, so 1536 becomes 1152.
		widthBigImage = widthBigImage * (odnos / minOdnos);
		bigUIImage.GetComponent<RectTransform>().sizeDelta= new Vector2(widthBigImage, heightBigImage);


		Debug.Log("sirinaBigImage: " + widthBigImage);
	}


	private void RequestNativeAd()
	{
		try
		{
			// The previous ad is destroyed before a new loader replaces it.
			if (nativeAd != null)
			{
				nativeAd.Destroy();
			}

			adLoader = new AdLoader.Builder(adId)
			   .ForUnifiedNativeAd()
			   .Build();

			Debug.Log("KOMUNIKACIJA AWAKE RequestNativeAd");

			// Handlers are attached before LoadAd so that neither result is missed.
			adLoader.OnUnifiedNativeAdLoaded += HandleUnifiedNativeAdLoaded;
			adLoader.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			adLoader.LoadAd(new AdRequest.Builder().Build());
		}
		catch (Exception e)
		{ }
	}

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("Native ad failed to load: " + args.Message);
		isNativeAdFailed = true;
	}

	private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs e)
	{
		try
		{
			Debug.Log("Native ad  LOADED " + e.nativeAd.GetHeadlineText());

			nativeAd = e.nativeAd;

			isNativeAdLoaded = true;
		}
		catch (Exception f) { }
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && Constants.nativeFullscreenShown)
		{
			CloseThisAd();
		}


		// The load handlers run off the main thread, so they only store the ad and raise a flag. The
		// retry after a failed load is started, and icon, images, rating and texts are read, here
		// in Update instead.
		if (isNativeAdFailed)
		{
			// The flag is cleared before the retry is scheduled, so each failure causes one retry.
			// Invoke by name runs RequestNativeAd three seconds later on the main thread.
			isNativeAdFailed = false;
			Invoke("RequestNativeAd", 3);
		}

		if (isNativeAdLoaded)
		{
			Debug.Log("UCITAN OGLAS UPDATE");
			// Cleared first so each loaded ad is read once.
			isNativeAdLoaded = false;


			try
			{
				icon = nativeAd.GetIconTexture();
			}
			catch (Exception g)
			{
				// A null icon makes SetIconImage hide the icon image.
				icon = null;
			}

			textures = nativeAd.GetImageTextures();

			try
			{
				SetStars(nativeAd.GetStarRating());
			}
			catch (Exception h)
			{
				// Any failure reading the rating hides the stars instead of stopping the read.
				starHolder.SetActive(false);
			}


			SetAdTitleInterstitial(nativeAd.GetHeadlineText());
			SetCallToActionInterstitial(nativeAd.GetCallToActionText());
			SetDescriptionInterstitial(nativeAd.GetBodyText());


			isNativeAdFullyLoaded = true;
			Constants.hasNativeIntestitialReady = true;

		}




		// A click counts only when press and release hit objects with the same name, so dragging
		// off an object does nothing.
		if (Input.GetMouseButtonDown(0) && Constants.nativeFullscreenShown)
		{
			rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0) && Constants.nativeFullscreenShown)
		{
			string kamera = RaycastFunct2DCamera(Input.mousePosition);

			if (rez2dKamera == kamera)
			{
				ClickOn2D(kamera);
			}
		}
	}



	private void ClickOn2D(string objectName)
	{
		Debug.Log("KlikNa2DObjekat native ad: " + objectName);

		// These names must match the GameObject names hit by the raycast; renaming an object in
		// the scene changes which branch it takes.
		if (objectName == "CloseNativeButton")    // Close button
		{
			Debug.Log("zatvara native ad");
			CloseThisAd();
		}
		else if (objectName == "CtaNativeButton" || objectName == "bigImageNative" || objectName == "logoImageNative" || objectName == "TittleTextNative" || objectName == "DescriptionTextNative")
		{
			AdClicked();
		}
		else if (objectName == "adSenceNativeButton")
		{
			Debug.Log("ad choices");
		}
	}

	private void AdClicked()
	{
		NativeAdClicked();
		// Closing waits half a second after a click. CloseThisAd cancels this pending call, so an
		// earlier close by button or Escape does not run it twice.
		Invoke("CloseThisAd", 0.5f);
	}

	void CloseThisAd()
	{
		CancelInvoke("CloseThisAd");
		Constants.nativeFullscreenShown = false;
		nativeObject.SetActive(false);
		isNativeAdFullyLoaded = false;
		Constants.hasNativeIntestitialReady = false;
		Communication.instance.InterstitialClosed("aa");
		// The next ad is requested three seconds after each close.
		Invoke("RequestNativeAd", 3);
	}

	public void SetStars(double starAmount)
	{
		// Ratings below 2 hide the stars; otherwise 0.2 per star fills the bar, so 4.5 gives 0.9
		// and 5 fills it.
		if (starAmount < 2)
		{
			starHolder.SetActive(false);
			return;
		}

		starFillImage.fillAmount = (float)starAmount * 0.2f;
		starHolder.SetActive(true);
	}

	public void SetAdTitleInterstitial(string arg)
	{
		adTitleTextInterstitial = arg;
	}
	public void SetCallToActionInterstitial(string arg)
	{
		adCallToActionTextInterstitial = arg;
	}
	public void SetDescriptionInterstitial(string arg)
	{
		adDescriptionTextInterstitial = arg;
	}

	public bool RegisterForInterstitial()
	{
		try
		{
			// Registration stops at the first false, in this order: call to action, icon,
			// AdChoices, images, body, headline. The image registration result is not checked.
			// With no ad loaded, nativeAd is null and the exception returns false.
			if (!nativeAd.RegisterCallToActionGameObject(cta))
			{
				return false;
			}
			else if (!nativeAd.RegisterIconImageGameObject(ico))
			{
				return false;
			}
			else if (!nativeAd.RegisterAdChoicesLogoGameObject(adchoice))
			{
				return false;
			}
			else
			{
				List<GameObject> bigImages = new List<GameObject>();
				bigImages.Add(bigImage);

				nativeAd.RegisterImageGameObjects(bigImages);

				if (!nativeAd.RegisterBodyTextGameObject(bodyText))
				{
					return false;
				}
				else if (!nativeAd.RegisterHeadlineTextGameObject(headlineText))
				{
					return false;
				}
				return true;
			}
		}
		catch (Exception e)
		{
			return false;
		}
	}
	public void LogCustomEvent(string eventName)
	{
		if (CustomEventsController.instance != null)
		{
			CustomEventsController.instance.LogCustomEvent(eventName);
		}
	}

	void NativeAdShown()
	{
		// With location "menu" this logs "nt_menu_imp" and then "nt_all_imp".
		LogCustomEvent("nt_" + currentLocation + "_imp");
		LogCustomEvent("nt_all_imp");
	}

	void NativeAdClicked()
	{
		LogCustomEvent("nt_" + currentLocation + "_cl");
		LogCustomEvent("nt_all_cl");
	}

	// VIEWS
	public void ShowNativeInterstitialAd(string location)
	{
		currentLocation = location;

		// When registration fails nothing is shown and Communication is not told. Only a failure
		// while filling the UI reports a close.
		if (RegisterForInterstitial())
		{
			try
			{
				SetTextOnObjects();

				Debug.Log("set native step1");

				SetIconImage();

				Debug.Log("set native step2");

				SetBigImage();


				Debug.Log("set native step3");

				nativeObject.SetActive(true);
				Constants.nativeFullscreenShown = true;

				NativeAdShown();
			}
			catch (Exception)
			{
				Debug.Log("failed to set native in unity");

				nativeObject.SetActive(false);
				Communication.instance.InterstitialClosed("aa");
			}
		}
	}

	void SetTextOnObjects()
	{
		titleTXT.text = adTitleTextInterstitial;
		descriptionTXT.text = adDescriptionTextInterstitial;
		callToActionTXT.text = adCallToActionTextInterstitial;
		callToActionTXTback.text = adCallToActionTextInterstitial;
	}

	void SetIconImage()
	{
		iconUIImage.gameObject.SetActive(true);

		if (icon != null)
		{
			iconUIImage.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			iconUIImage.gameObject.SetActive(false);
		}
	}

	void SetBigImage()
	{
		bigUIImage.gameObject.SetActive(true);

		// Only the first image texture is used.
		if (textures[0] != null)
		{
			float visinaBigImage;
			Texture2D imageBigInterstitial2D;

			imageBigInterstitial2D = textures[0];

			bigUIImage.sprite = Sprite.Create(imageBigInterstitial2D, new Rect(0, 0, imageBigInterstitial2D.width, imageBigInterstitial2D.height), new Vector2(0.5f, 0.5f));

			// Fits the image inside the box while keeping its aspect. With a 1152x642 box (ratio
			// about 1.794), a 1200x627 image (about 1.914) gets width 1152 and height 601. A
			// square image gets 642x642.
			float minOdnos = widthBigImage / heightBigImage;
			float currentOdnos = imageBigInterstitial2D.width / (float)imageBigInterstitial2D.height;

			if (currentOdnos < minOdnos)
			{
				int newSirina = (int)(heightBigImage * currentOdnos);
				bigUIImage.GetComponent<RectTransform>().sizeDelta = new Vector2(newSirina, heightBigImage);
				visinaBigImage = heightBigImage;
			}
			else
			{
				int newVisina = (int)(widthBigImage / currentOdnos);
				bigUIImage.GetComponent<RectTransform>().sizeDelta = new Vector2(widthBigImage, newVisina);
				visinaBigImage = newVisina;
			}

			Vector2 sizeNativeBigImage = bigUIImage.GetComponent<RectTransform>().sizeDelta;

			Debug.Log("visina native big: " + visinaBigImage);

			// The collider is 100 shorter than the image and centred below the pivot. With a
			// height of 601, size y is 501 and centre y is -350.5.
			bigUIImage.GetComponent<BoxCollider>().center = new Vector3(0, -((sizeNativeBigImage.y + 100) / 2), 0);
			bigUIImage.GetComponent<BoxCollider>().size = new Vector3(sizeNativeBigImage.x, sizeNativeBigImage.y - 100, 1);
		}
		else
		{
			bigUIImage.gameObject.SetActive(false);
		}
	}


	string RaycastFunct2DCamera(Vector3 tach)
	{
		RaycastHit hit;

		// Casts up to 30 units and returns the name of the first transform hit, or an empty
		// string, which matches no branch in ClickOn2D.
		Ray ray = HudCamera.ScreenPointToRay(tach + Vector3.forward * 4.71f);
		if (Physics.Raycast(ray, out hit, 30))
		{
			return hit.transform.name;
		}
		return string.Empty;
	}
}
