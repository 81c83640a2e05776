using I2.Loc;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using MiniJSON;
using prefabs.dailyReward;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
public class NameOrLogin : FullscreenWindow
{
	public InputField input;
	public Text usernameTakenError;
	public GameObject hintContainer;
	public Button usernameSubmit;
	public Button rerollUsername;
	public GameObject acceptTerms;
	
	string _uniquePrefix;
	string _lastGenerated;

#if NSTEAM || UNITY_EDITOR
	void Awake()
	{
	}
#endif

	void OnEnable()
	{
		ChangeEventSource<User>.Changed += OnUserChanged;
	}

	void OnDisable()
	{
		ChangeEventSource<User>.Changed -= OnUserChanged;
	}

	void OnUserChanged()
	{
		if (string.IsNullOrEmpty(Models.user.name))
		{
			GenerateName();
		}
		else
		{
			Hide();
		}
	}

	void GenerateName()
	{
		string lastName = input.text;
		new GetRandomName(new ActionButton(rerollUsername))
			.Run(result =>
			{
				_lastGenerated = result.name;
				if (input.text == lastName)
				{
					input.text = result.name;
				}
			});
	}

	public void OnRerollUsernameClicked()
	{
		scene.audio.Sound.BUTTON.Play();

		GenerateName();
	}

	public void OnUsernameValueChanged()
	{
		usernameTakenError.SetActive(false);
		hintContainer.SetActive(false);

		string username = input.text.Trim();

		if (!username.CheckLength(3, 31))
		{
			usernameSubmit.interactable = false;
		}
		else if (_uniquePrefix != null && username.StartsWith(_uniquePrefix))
		{
			usernameSubmit.interactable = true;
		}
		else if (username == _lastGenerated)
		{
			usernameSubmit.interactable = true;
		}
		else
		{
			new CheckNameExists(new ActionButton(usernameSubmit), username)
				.Run(result =>
				{
					if (result.nameExists)
					{
						usernameTakenError.SetActive(true);
						hintContainer.SetActive(true);
					}

					_uniquePrefix = result.uniquePrefix ? username : null;
					usernameSubmit.interactable = !result.nameExists;
				}, a => _uniquePrefix = null);
		}
	}

	public void OnSubmitUsernameClick()
	{
		if (!usernameSubmit.interactable)
		{
			return;
		}

		scene.audio.Sound.BUTTON.Play();

		if (Models.user.mustAcceptTerms)
		{
			acceptTerms.SetActive(true);
		}
		else
		{
			SubmitUsername();
		}
	}

	public void OnAcceptTermsClick()
	{
		scene.audio.Sound.BUTTON.Play();
		
		SubmitUsername();
	}

	public void OnViewTermsClick()
	{
		scene.audio.Sound.BUTTON.Play();
		
		App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de"
			? "terms_de"
			: "terms_en");
	}
	
	public void OnViewPrivacyClick()
	{
		scene.audio.Sound.BUTTON.Play();
		
		App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de"
			? "privacy_de"
			: "privacy_en");
	}

	void SubmitUsername()
	{
		var username = input.text.Trim();

		if (!username.CheckLength(3, 31))
		{
			return;
		}

		new ModifyUser(new ActionButton(usernameSubmit), "name", username)
			.Run(a =>
			{
				FirebaseHelper.FireTutorialBegin();
				FacebookHelper.FireTutorialBegin();
				GameController.instance.intro.StartIntro(() =>
				{
					FirebaseHelper.FireTutorialComplete();
					FacebookHelper.FireTutorialComplete();
					DailyRewardPage.MaybeShow();
					new ReportTutorialFinished()
						.Run();
				});
				Hide();
			}, a => _uniquePrefix = null);
	}

	public void OnLoginWithAccountClick()
	{
		scene.audio.Sound.BUTTON.Play();

		Fullscreen.Show<LoginWithCredentials>();
	}
}
}
