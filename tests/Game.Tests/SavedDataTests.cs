/*
 * Checks SimpleCrypt's wrapper over PlayerPrefs. Values written through it must not appear as
 * plain text in PlayerPrefs, must come back after a restart on the same prefs file, and missing
 * keys must give zero values or the given defaults.
 */
using UnityEngine;
using Xunit;

// J27: saved data, encoded through SimpleCrypt into PlayerPrefs.
public class SavedDataTests : World {
	[Fact]
	public void ValuesOfEachTypeAreStoredEncodedAndReadBackAfterARestart() {
		SimpleCrypt.SetString("name", "Player One");
		SimpleCrypt.SetInt("gold", 1250);
		SimpleCrypt.SetFloat("volume", 0.75f);
		// Reading the raw prefs must not return the plain value, which shows it was encoded before
		// it was stored.
		Assert.NotEqual("Player One", PlayerPrefs.GetString("name"));
		Assert.NotEqual("1250", PlayerPrefs.GetString("gold"));

		Restart();

		Assert.Equal("Player One", SimpleCrypt.GetString("name"));
		Assert.Equal(1250, SimpleCrypt.GetInt("gold"));
		Assert.Equal(0.75f, SimpleCrypt.GetFloat("volume"));
		Assert.True(SimpleCrypt.HasKey("gold"));
	}

	[Fact]
	public void MissingKeysGiveTheDefaults() {
		Assert.Equal("", SimpleCrypt.GetString("none"));
		Assert.Equal("fallback", SimpleCrypt.GetString("none", "fallback"));
		Assert.Equal(0, SimpleCrypt.GetInt("none"));
		Assert.Equal(7, SimpleCrypt.GetInt("none", 7));
		Assert.Equal(2.5f, SimpleCrypt.GetFloat("none", 2.5f));
		Assert.False(SimpleCrypt.HasKey("none"));
	}
}
