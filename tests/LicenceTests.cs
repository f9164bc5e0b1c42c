using UnityEngine;
using Xunit;

/// <summary>The licence key screen: the typed key goes to the activation service, whose answer is shown.</summary>
public class LicenceTests
{
	/// <summary>The key screen (after the first-run benchmark); the service answers the connection test
	/// (key "test") with NOK_NOLICENCE, as a live service does, and the activation with _sAnswer.</summary>
	static void KeyScreen(string _sAnswer)
	{
		Play.Start("LevelLicenceKey");
		Service.Answer = q => q.Contains("key=test&") ? "NOK_NOLICENCE" : _sAnswer;
		Assert.True(Play.Until(() => Play.Find("btnValidate") != null, 5f));
	}

	static void Validate(string _sKey)
	{
		Play.Find("inputOffset").GetComponentInChildren<UILabel>().text = _sKey;
		Play.Click("btnValidate");
		Assert.True(Play.Until(() => Play.Find("btnNo") != null || Application.loadedLevelName != "LevelLicenceKey", 5f));
	}

	static string Text(string _sKey)
	{
		return Language.Get(_sKey).Replace("--", "\n");
	}

	[Fact]
	public void TypedKeyIsSentAndTheAnswerShownUntilClosed()
	{
		KeyScreen("NOK_ACTIVATED");
		Validate("AB12-CD34");
		Assert.Contains(Service.Requests, r => r.Contains("/ws/activate.php?sec=YOUR_SEC&key=AB12-CD34&uid=" + SystemInfo.deviceUniqueIdentifier + " "));
		Assert.Equal(Text("keyNOK_ACTIVATED"), Play.Label("LabelMessage"));
		Assert.Null(Play.Find("btnValidate"));

		Play.Click("btnNo");
		Assert.NotNull(Play.Find("btnValidate"));
		Assert.Null(Play.Find("btnNo"));
	}

	[Fact]
	public void ActivationSavesTheKeyAndOpensTheMenu()
	{
		KeyScreen("OK_ACTIVATION");
		Validate("AB12-CD34");
		Assert.Equal("LevelMainMenu", Application.loadedLevelName);
		Assert.Equal("AB12-CD34", PlayerPrefs.GetString("LicenceKey"));
	}

	[Theory]
	[InlineData("NOK_NOLICENCE", "keyNOK_NOLICENCE")]
	[InlineData("NOK_WRONGSEC", "keyNOK_WRONGSEC")]
	[InlineData("SOMETHING_ELSE", "keyNOK_")]
	[InlineData(null, "keyNoConnection")]
	public void EachRefusalHasItsAlert(string _sAnswer, string _sKey)
	{
		KeyScreen(_sAnswer);
		if (_sAnswer == null) Service.Answer = null;
		Validate("AB12-CD34");
		Assert.Equal("LevelLicenceKey", Application.loadedLevelName);
		Assert.Equal(Text(_sKey), Play.Label("LabelMessage"));
		Assert.False(PlayerPrefs.HasKey("LicenceKey"));
	}
}
