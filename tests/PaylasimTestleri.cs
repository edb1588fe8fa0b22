/*
 * Shoots through ring 1 on an arcade board, then clicks the Facebook share button three times:
 * logged out it asks to log in, with only read permissions it asks for more, and then it posts.
 */
using System.Linq;
using Prime31;
using Xunit;

public class PaylasimTestleri : Oyun
{
	[Fact]
	public void SutunEkranGoruntusuFacebooktaPaylasilir()
	{
		FacebookCombo.logout();
		Oyna("pref CurrentBoard ARCADE", "load Freekick old", "send Main introTamamlandi");
		Assert.Contains("show facebookShareButton", Oyna(Sut.Concat(new[] { "send Main ShootEnd 1" }).ToArray()));

		Assert.Contains("facebook login: user_photos, publish_actions", Oyna("click facebookShareButton"));
		FacebookCombo.logout();
		FacebookCombo.loginWithReadPermissions(new[] { "email" });
		Assert.Contains("facebook permissions: user_photos, publish_actions", Oyna("click facebookShareButton"));

		var log = Oyna("click facebookShareButton");
		Assert.Contains("[label] Loading...", log);
		Assert.Contains(log, l => l.StartsWith("facebook post: image of "));
		Assert.Contains("[baslik] Facebook Share", log);
		Assert.Contains("[metin] Goal screenshot has been shared on facebook!", log);
		// The loading panel is hidden once the post ends.
		Assert.False(Loading.aktifmi());
	}
}
