/*
 * Drives the level editor through player commands and checks part tags, kinematic state, deletion,
 * the sliding panel and the inspector. The theories skip the scene: Toggled builds a bare
 * Inspector, so they test only the tag rules of the two toggle handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
	[Fact]
	public void EditorAddsPartsDeletesSelectionSlidesPanelAndStartLetsBallsFall()
	{
		Game.Open("leditor");
		Game.Run("click panel/e11", "click panel/e3", "move elements/ball(Clone) 3 -1", "move elements/pruzhina(Clone) 0 0");
		Rigidbody2D ball = Game.Get<Rigidbody2D>("elements/ball(Clone)");
		// A part added from the panel is expected to be draggable and kept kinematic until the
		// start button is pressed.
		Assert.Equal("DRAGGED", ball.tag);
		Assert.True(ball.isKinematic);
		Assert.Equal("DRAGGED_ROTATED", GameObject.Find("elements/pruzhina(Clone)").tag);
		// Tap(0, 0) presses and releases pixel (640, 360), where pruzhina was moved, so e100 must
		// delete it while the marker remains.
		Game.Tap(0, 0);
		Game.Run("click panel/e100");
		Assert.Null(GameObject.Find("elements/pruzhina(Clone)"));
		Assert.NotNull(GameObject.Find("elements/marker"));
		// World (-7, 3.5) is pixel (136, 612), where the start ball sits; e100 must not delete it.
		Game.Tap(-7, 3.5f);
		Game.Run("click panel/e100");
		Assert.NotNull(GameObject.Find("start/bball"));
		Game.Run("click panel/btnPanel", "wait 0.6");
		Assert.Equal(336, GameObject.Find("panel").transform.localPosition.y, 3);
		Game.Run("click Canvas/btnStart");
		Assert.False(ball.isKinematic);
	}

	[Fact]
	public void InspectorShowsSelectedPartAndItsControlsChangeIt()
	{
		Game.Open("leditor");
		Game.Run("click panel/e1", "move elements/brus(Clone) 0 0");
		Game.Tap(0, 0);
		Inspector ins = Game.Get<Inspector>("Inspector");
		GameObject brus = ins.obj;
		Assert.Equal("brus(Clone)", brus.name);
		Assert.True(ins.tgStatic.isOn && ins.tgDragged.isOn && ins.tgRotated.isOn && !ins.tgSwitcher.isOn);
		Assert.Equal("0", ins.inAngle.text);
		Game.Run("set Inspector/tgStatic false", "set Inspector/tgDragged false", "set Inspector/inAngle 30", "wait 0.4");
		Assert.False(brus.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal("ROTATED", brus.tag);
		// A 30 degree turn maps right (1, 0, 0) to (0.866, 0.5, 0), so a y of 0.5 shows that the
		// typed angle was applied.
		Assert.Equal(0.5f, brus.transform.right.y, 3);
		// An empty angle must read back as 0 and undo the turn.
		Game.Run("set Inspector/tgRotated false", "set Inspector/inAngle", "wait 0.4");
		Assert.Equal("Untagged", brus.tag);
		Assert.Equal("0", ins.inAngle.text);
		Assert.Equal(0, brus.transform.right.y, 3);
		Game.Run("click panel/e11", "move elements/ball(Clone) 3 -1");
		Game.Tap(3, -1);
		Assert.False(ins.tgRotated.gameObject.activeSelf);
		Assert.True(ins.tgStatic.isOn);
		Assert.Equal("DRAGGED", ins.obj.tag);
	}

	/// <summary>
	/// The Toggle's onValueChanged stays null, so setting isOn runs nothing and the handler runs
	/// once, through the direct call, with the toggle as its argument.
	/// </summary>
	static string Toggled(string tag, bool on, bool rotated)
	{
		Inspector ins = new GameObject().AddComponent<Inspector>();
		ins.obj = new GameObject();
		ins.obj.tag = tag;
		Toggle t = ins.obj.AddComponent<Toggle>();
		t.isOn = on;
		if (rotated) ins.onTgRotatedChange(t); else ins.onTgDraggedChange(t);
		return ins.obj.tag;
	}

	/// <summary>
	/// Turning Dragged on appends to ROTATED; turning it off drops DRAGGED in either order, so both
	/// combined tags give ROTATED.
	/// </summary>
	[Theory]
	[InlineData("Untagged", true, "DRAGGED")]
	[InlineData("ROTATED", true, "ROTATED_DRAGGED")]
	[InlineData("DRAGGED", false, "Untagged")]
	[InlineData("DRAGGED_ROTATED", false, "ROTATED")]
	[InlineData("ROTATED_DRAGGED", false, "ROTATED")]
	public void DraggedToggleTagRules(string tag, bool on, string expected) { Assert.Equal(expected, Toggled(tag, on, false)); }

	/// <summary>
	/// A tag of DRAGGED_ROTATED is left unchanged when Rotated is turned on.
	/// </summary>
	[Theory]
	[InlineData("Untagged", true, "ROTATED")]
	[InlineData("DRAGGED", true, "DRAGGED_ROTATED")]
	[InlineData("DRAGGED_ROTATED", true, "DRAGGED_ROTATED")]
	[InlineData("ROTATED", false, "Untagged")]
	[InlineData("ROTATED_DRAGGED", false, "DRAGGED")]
	public void RotatedToggleTagRules(string tag, bool on, string expected) { Assert.Equal(expected, Toggled(tag, on, true)); }
}
