/*
 * Checks the title screen by tapping screen positions after 40 frames have passed. Start moves the
 * game to the setup state, and the credits button toggles a panel that blocks the start button
 * while it is open. CPULookManager switches the cameras of a FusiView that the test builds itself.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartLeavesTheTitleForTheSetup()
	{
		Play.Start("Title");
		Host.Run(40);
		Assert.Contains("tex StartTex 448,324 384x86", Host.Screen());

		Play.Tap(640, 367, 40);

		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING, MedicalGameManager.TurnState);
		Assert.DoesNotContain("StartTex", Host.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void CreditsToggleAndBlockTheOtherButtons()
	{
		Play.Start("Title");
		Host.Run(40);

		Play.Tap(1178, 662);
		Assert.Contains("tex CreditTex", Host.Screen());
		// While the credits panel is open, tapping start leaves the state at TITLE.
		Play.Tap(640, 367);
		Assert.Equal(MedicalGameManager.TURNSTATE.TITLE, MedicalGameManager.TurnState);

		Play.Tap(1178, 662);
		Assert.DoesNotContain("CreditTex", Host.Screen());
		Assert.Contains("tex CreditButtonTex", Host.Screen());
	}

	[Fact]
	public void CPULookManagerSwitchesTheCamerasOfFusiView()
	{
		Play.Start("Title");
		FusiView view = new GameObject("FusiView").AddComponent<FusiView>();
		view.fusiCamera = new[] { new GameObject("View").AddComponent<Camera>() };
		view.blinkCamera = new GameObject("Blink").AddComponent<Camera>();
		// look is given no reference to view, yet its calls change view's cameras.
		CPULookManager look = new GameObject("CPU").AddComponent<CPULookManager>();

		// SetCamChange turns the view camera off and the blink camera on, and SetCamReturn
		// reverses both.
		look.SetCamChange();
		Assert.False(view.fusiCamera[0].enabled);
		Assert.True(view.blinkCamera.enabled);

		look.SetCamReturn();
		Assert.True(view.fusiCamera[0].enabled);
		Assert.False(view.blinkCamera.enabled);
	}
}
