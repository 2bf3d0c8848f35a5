using System.Collections.Generic;
using Xunit;

/// <summary>Sign-in and billing through the game's binding in src/Ixdalor: its forwarding to the platform
/// SDK's editor layer and Convert's conversions back.</summary>
public class PlatformTests : EngineTestBase
{
	static Ixdalor.User CurrentUser()
	{
		Ixdalor.User user = null;
		Ixdalor.Error error = null;
		bool answered = false;
		Ixdalor.People.getCurrentUser((status, e, u) => {
			Assert.Equal(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, status);
			user = u;
			error = e;
			answered = true;
		});
		Assert.True(answered);
		Assert.Null(error);
		return user;
	}

	[Fact]
	public void CurrentUserAndTokenAuthorizationAnswerTheSignedInUserAndItsVerifier()
	{
		MobageStandIn.Account.SignIn("guest", new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string>()); // this machine has signed in to the platform
		Ixdalor.User user = CurrentUser();
		Assert.False(string.IsNullOrEmpty(user.uid));
		Assert.Equal(MobageStandIn.Account.Uid, user.uid);
		Assert.Equal(MobageStandIn.Account.Nickname, user.nickname);
		Assert.Equal(MobageStandIn.Account.Nickname, user.displayName);

		string verifier = null;
		Ixdalor.Auth.authorizeToken("request-token", (status, error, v) => {
			Assert.Equal(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, status);
			Assert.Null(error);
			verifier = v;
		});
		Assert.Equal("request-token:" + user.uid, verifier);
	}

	[Fact]
	public void TransactionForAnItemIsCancelledAsBillingIsUnpaid()
	{
		Ixdalor.ItemData item = new Ixdalor.ItemData { itemId = "tf2_continue_1001", name = "Continue", price = 100 };
		bool answered = false;
		Ixdalor.BankDebit.createTransactionForItem(item, 1, "continue", (status, error, transaction) => {
			Assert.Equal(Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel, status);
			Assert.Null(error);
			Assert.Null(transaction);
			answered = true;
		});
		Assert.True(answered);
	}

	[Fact]
	public void GuestLoginSignsInOnThisMachineAndLogoutSignsOut()
	{
		// As the Login scene's OnSkipLogin calls it.
		Ixdalor.CancelableAPIStatus loginStatus = Ixdalor.CancelableAPIStatus.CancelableAPIStatusError;
		Ixdalor.SocialService.executeLoginWithParams(new List<string> { "LOGIN_TYPE" }, new List<string> { "guest" }, (status, error) => {
			Assert.Null(error);
			loginStatus = status;
		});
		Assert.Equal(Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess, loginStatus);
		string guest = CurrentUser().uid;

		// The sign-in is kept on this machine: a fresh start finds the same user.
		string folder = UnityEngine.Player.PersistentDataPath;
		UnityEngine.Player.Reset();
		UnityEngine.Player.PersistentDataPath = folder;
		Assert.Equal(guest, CurrentUser().uid);

		// As the debug panel's OnLogout calls it.
		Ixdalor.SimpleAPIStatus logoutStatus = Ixdalor.SimpleAPIStatus.SimpleAPIStatusError;
		Ixdalor.SocialService.executeLogout(delegate(Ixdalor.SimpleAPIStatus status, Ixdalor.Error error) {
			Assert.Null(error);
			logoutStatus = status;
		});
		Assert.Equal(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, logoutStatus);
		Assert.False(MobageStandIn.Account.SignedIn);
	}
}
