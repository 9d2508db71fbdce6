/*
 * Exercises each level part by opening a level scene and driving it with Game.Run commands
 * (contact, wait, click), Game.Tap screen taps or direct velocity writes. It then asserts on the
 * joints, effectors, rigidbodies, sprites and sounds the part controls. The Get shortcut reaches
 * components by scene path. In the konveer, magnet, tnt and ball impact tests, a contact before
 * Canvas/btnStart is clicked leaves the part idle, while the other parts react to contact at once.
 */
using UnityEngine;
using Xunit;

public class PartsTests
{
	static T Get<T>(string path) => Game.Get<T>(path);

	[Fact]
	public void AcceleratorScalesEnteringVelocity()
	{
		Game.Open("level2");
		Rigidbody2D rb = Get<Rigidbody2D>("start/bball");
		rb.velocity = new Vector2(2, -1);
		Game.Run("contact elements/accelerator1 start/bball");
		// The velocity (2, -1) becoming (10, -5) is a factor of 5 on both axes, so the direction
		// is kept and only the speed grows.
		Assert.Equal(new Vector2(10, -5), rb.velocity);
	}

	[Fact]
	public void AvtoSwitchRunsAndStopsMotorsAndSound()
	{
		Game.Open("level3");
		WheelJoint2D[] wheels = GameObject.Find("elements/avto1/mass").GetComponents<WheelJoint2D>();
		AudioSource[] snds = GameObject.Find("elements/avto1").GetComponents<AudioSource>();
		// Before the tap the motors are off. The tap at (-4, -3) must switch on both wheel motors,
		// set motor speed 150 and start both audio sources.
		Assert.False(wheels[1].useMotor);
		Game.Tap(-4, -3);
		Assert.True(wheels[0].useMotor && wheels[1].useMotor);
		Assert.Equal(150, wheels[1].motor.motorSpeed);
		Assert.True(snds[0].isPlaying && snds[1].isPlaying);
		Game.Tap(-4, -3);
		// A second tap at the same point switches them off again, checked on the first wheel and
		// the second sound.
		Assert.False(wheels[0].useMotor || snds[1].isPlaying);
	}

	[Fact]
	public void BrickFallsOrFadesAwayWhenBallEnters()
	{
		Game.Open("level2");
		Game.Run("contact elements/brick1 start/bball", "contact elements/brick2 start/bball");
		// After contact, brick1 turns dynamic and falls, while brick2 stays kinematic and fades
		// instead.
		Assert.False(Get<Rigidbody2D>("elements/brick1").isKinematic);
		Assert.True(Get<Rigidbody2D>("elements/brick2").isKinematic);
		// By 0.85 s brick2's alpha is below 1, and by 1.05 s the object is gone from the scene.
		Game.Run("wait 0.85");
		Assert.True(Get<SpriteRenderer>("elements/brick2").color.a < 1);
		Game.Run("wait 0.2");
		Assert.Null(GameObject.Find("elements/brick2"));
	}

	[Fact]
	public void ButtonSwitchesExecutorFromSecondPlungerHit()
	{
		Game.Open("level2");
		turbo t = Get<turbo>("elements/turbo1");
		// The first plunger contact leaves turbo1 off and only the second switches it on.
		Game.Run("contact elements/button1 elements/button1/button_push");
		Assert.False(t.isActive);
		Game.Run("contact elements/button1 elements/button1/button_push");
		Assert.True(t.isActive);
		Engine.Open("level2");
		// Rotating the button 90 degrees and stepping once must freeze the plunger's Y position
		// and rotation, leaving only X movement.
		GameObject.Find("elements/button1").transform.rotation = Quaternion.Euler(0, 0, 90);
		Engine.Step(1);
		Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, Get<Rigidbody2D>("elements/button1/button_push").constraints);
	}

	[Fact]
	public void KonveerStartsOnTouchAfterStartAndSwitcherToggles()
	{
		Game.Open("level2");
		HingeJoint2D roller = Get<HingeJoint2D>("elements/konveer1/rolik3");
		// Contact before btnStart is ignored. Each tap at (-5, 0) toggles the roller motor and the
		// conveyor sound, and after btnStart the same contact starts it.
		Game.Run("contact elements/konveer1 start/bball");
		Assert.False(roller.useMotor);
		Game.Tap(-5, 0);
		Assert.True(roller.useMotor && Get<AudioSource>("elements/konveer1").isPlaying);
		Game.Tap(-5, 0);
		Assert.False(roller.useMotor);
		Game.Run("click Canvas/btnStart", "contact elements/konveer1 start/bball");
		Assert.True(roller.useMotor);
	}

	[Fact]
	public void MagnetIsOffUntilStartThenItsPolePushesOrPulls()
	{
		Game.Open("level3");
		PointEffector2D pe = Get<PointEffector2D>("elements/magnet1");
		Game.Run("contact elements/magnet1 elements/sball1");
		Assert.False(pe.enabled);
		// Before start the effector stays disabled at force -5. After start, sball1 turns it on at
		// +5 and sball2 flips it back to -5, so the sign depends on which ball touches.
		Assert.Equal(-5, pe.forceMagnitude);
		Game.Run("click Canvas/btnStart", "contact elements/magnet1 elements/sball1");
		Assert.True(pe.enabled);
		Assert.Equal(5, pe.forceMagnitude);
		Game.Run("contact elements/magnet1 elements/sball2");
		Assert.Equal(-5, pe.forceMagnitude);
	}

	[Fact]
	public void PruzhinaPushesAlongItsUpAndPlays()
	{
		Game.Open("level2");
		Game.Run("contact elements/pruzhina1 start/bball");
		Vector2 v = Get<Rigidbody2D>("start/bball").velocity;
		// Components of 14.142 each make a speed of about 20 at 45 degrees, compared to two
		// decimal places.
		Assert.Equal(14.142f, v.x, 2);
		Assert.Equal(14.142f, v.y, 2);
		Assert.True(Get<AudioSource>("elements/pruzhina1").isPlaying);
	}

	[Fact]
	public void BallImpactVolumeIsRelativeToFastestAndSilentBelowTenth()
	{
		Game.Open("level3");
		Rigidbody2D rb = Get<Rigidbody2D>("start/bball"), srb = Get<Rigidbody2D>("elements/sball1");
		AudioSource snd = Get<AudioSource>("start/bball"), ssnd = Get<AudioSource>("elements/sball1");
		Game.Run("contact start/bball elements/sball1");
		// Before start nothing plays. After start, both balls at speed 8 give volume 1. At speed 4
		// they give 0.5 (4 / 8). At 0.05, far under a tenth of 8, they give 0.
		Assert.False(snd.isPlaying || ssnd.isPlaying);
		Game.Run("click Canvas/btnStart");
		rb.velocity = srb.velocity = new Vector2(8, 0);
		Game.Run("contact start/bball elements/sball1");
		Assert.True(snd.isPlaying && ssnd.isPlaying);
		Assert.Equal(1, snd.volume);
		rb.velocity = srb.velocity = new Vector2(0, 4);
		Game.Run("contact start/bball elements/sball1");
		Assert.Equal(0.5f, snd.volume);
		Assert.Equal(0.5f, ssnd.volume);
		rb.velocity = srb.velocity = new Vector2(0, 0.05f);
		Game.Run("contact start/bball elements/sball1");
		Assert.Equal(0, snd.volume);
		Assert.Equal(0, ssnd.volume);
	}

	[Fact]
	public void TntExplodesOnContactAfterStartOrOnSwitch()
	{
		Game.Open("level3");
		tnt t = Get<tnt>("elements/tnt1");
		// Contact before start does nothing even after 0.6 s. After start, the explosion sprite
		// shows at full alpha and the sound plays. 0.6 s later the effector is on, the main sprite
		// is transparent and the object is deactivated.
		Game.Run("contact elements/tnt1 start/bball", "wait 0.6");
		Assert.True(t.gameObject.activeSelf);
		Game.Run("click Canvas/btnStart", "contact elements/tnt1 start/bball");
		Assert.Equal(1, t.esp.color.a);
		Assert.True(t.snd.isPlaying);
		Game.Run("wait 0.6");
		Assert.True(t.pe.enabled);
		Assert.Equal(0, t.sp.color.a);
		Assert.False(t.gameObject.activeSelf);
		// Reloading level3 brings tnt1 back, and calling onSwitchChanged after start must end the
		// same way.
		Game.Load("level3");
		Game.Run("click Canvas/btnStart");
		t = Get<tnt>("elements/tnt1");
		t.onSwitchChanged();
		Game.Run("wait 0.6");
		Assert.False(t.gameObject.activeSelf);
	}

	[Fact]
	public void TurboTogglesOnSwitchOrBumpAndTurnsItselfOff()
	{
		Game.Open("level2");
		turbo t = Get<turbo>("elements/turbo1");
		// The tap at (6, 2) turns turbo1 and its effector on and spins kril at -7.16. After 2 s it
		// is off and its third audio source plays, and then a ball contact turns it back on.
		Game.Tap(6, 2);
		Assert.True(t.isActive && Get<PointEffector2D>("elements/turbo1").enabled);
		Assert.Equal(-7.16f, Get<Rigidbody2D>("elements/turbo1/kril").angularVelocity, 2);
		Game.Run("wait 2");
		Assert.False(t.isActive);
		Assert.True(t.GetComponents<AudioSource>()[2].isPlaying);
		Game.Run("contact elements/turbo1 start/bball");
		Assert.True(t.isActive);
	}

	[Fact]
	public void VertushkaTouchStartsMotorSwitchTogglesMotorAndKinematic()
	{
		Game.Open("level2");
		HingeJoint2D hj = Get<HingeJoint2D>("elements/vertushka1");
		Rigidbody2D rb = Get<Rigidbody2D>("elements/vertushka1");
		// Each tap flips the motor and kinematic state together: motor on goes with dynamic, motor
		// off with kinematic, and a ball contact sets the running state.
		Game.Tap(5, -1);
		Assert.True(hj.useMotor);
		Assert.False(rb.isKinematic);
		Game.Tap(5, -1);
		Assert.False(hj.useMotor);
		Assert.True(rb.isKinematic);
		Game.Run("contact elements/vertushka1 start/bball");
		Assert.True(hj.useMotor);
		Assert.False(rb.isKinematic);
	}
}
