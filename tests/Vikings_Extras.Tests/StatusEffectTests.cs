/*
 * Tests that items carrying custom status effects behave as the game plays them: each listed item
 * grants its effect, the rainproof cape keeps Wet off except while swimming, double jump allows
 * one air jump, the always-day belt relights the night, and bleeding cleavers drain health over
 * time. Every test drives a player from Game.WithPlayer and advances time with Host.Step and
 * Host.Run. Tests that change the forced environment or the day fraction put it back in a finally
 * block, so later tests start from clear daytime.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Vikings_Extras.Tests;

public class StatusEffectTests
{
	/// <summary>
	/// Status effects are looked up by the stable hash of their name, so the Wet hash is computed
	/// once for every check below.
	/// </summary>
	private static readonly int Wet = "Wet".GetStableHashCode();

	[Fact]
	public void EquippingAnItemGivesItsEffect()
	{
		var db = Game.DB;
		// Assert.Same checks that each item's equip effect is the very instance held by the
		// database, not merely one with the same name.
		foreach (var (effect, prefab) in new[] { ("SE_Rainproof", "RD_capa_chuva"), ("SE_DoubleJump", "RD_double_jump"), ("SE_AlwaysDay_01", "RD_helmet_alwaysday"),
			         ("SE_AlwaysDay_02", "RD_cinto_alwaysday"), ("SE_Bleeding_01", "RD_cleaver_bleeding_01"), ("SE_Bleeding_04", "RD_cleaver_bleeding_04") })
			Assert.Same(db.GetStatusEffect(effect.GetStableHashCode()), db.GetItemPrefab(prefab)!.GetComponent<ItemDrop>()!.m_itemData.m_shared.m_equipStatusEffect);

		Game.WithPlayer(player =>
		{
			var cape = Game.Equip(player, "RD_capa_chuva");
			Assert.True(player.GetSEMan().HaveStatusEffect("SE_Rainproof".GetStableHashCode()));
			player.UnequipItem(cape);
			Assert.False(player.GetSEMan().HaveStatusEffect("SE_Rainproof".GetStableHashCode()));
		});
	}

	[Fact]
	public void RainproofKeepsTheWearerDryOutOfTheWater()
	{
		var env = EnvMan.instance!;
		env.SetForceEnvironment("Rain");
		try
		{
			Game.WithPlayer(player =>
			{
				var seman = player.GetSEMan();
				Host.Step();
				// One step under forced rain without the cape gives Wet, which shows the later
				// absence comes from the cape.
				Assert.True(seman.HaveStatusEffect(Wet));

				Game.Equip(player, "RD_capa_chuva");
				Assert.False(seman.HaveStatusEffect(Wet));
				Host.Run(0.5f);
				// After half a second of rain, both AddStatusEffect overloads, by instance and by
				// hash, must refuse Wet and return null.
				Assert.Null(seman.AddStatusEffect(Game.DB.GetStatusEffect(Wet)!));
				Assert.Null(seman.AddStatusEffect(Wet));
				Assert.False(seman.HaveStatusEffect(Wet));

				// A liquid level of 5 makes the player swim, and swimming still applies Wet
				// through the cape; dropping the level far below removes it within one step.
				player.m_liquidLevel = 5f;
				Host.Step();
				Assert.True(player.IsSwimming());
				Assert.True(seman.HaveStatusEffect(Wet));
				player.m_liquidLevel = -10000f;
				Host.Step();
				Assert.False(seman.HaveStatusEffect(Wet));
			});
		}
		finally
		{
			env.SetForceEnvironment("Clear");
		}
	}

	[Fact]
	public void DoubleJumpGivesOneJumpInTheAir()
	{
		Game.WithPlayer(player =>
		{
			var body = player.GetComponent<Rigidbody>()!;
			player.m_jumpForce = 8f;
			player.m_jumpForceForward = 2f;
			player.m_moveDir = Vector3.forward;
			player.m_skills.m_levels[Skills.SkillType.Jump] = 50f;
			// In the air, falling at -3, and without the item, Jump must leave the vertical speed
			// untouched.
			player.m_groundContact = false;
			body.linearVelocity = new Vector3(0, -3f, 0);

			player.Jump();
			Assert.Equal(-3f, body.linearVelocity.y);

			Game.Equip(player, "RD_double_jump");
			player.Jump();
			// The air jump replaces the fall entirely: with jump skill 50 the expected factor is
			// 1.2, giving 8 × 1.2 = 9.6 up and 2 × 1.2 = 2.4 forward, with nothing left of the -3.
			Assert.Equal(new Vector3(0, 8f * 1.2f, 2f * 1.2f), body.linearVelocity);

			// A second jump in the same flight does nothing, so only one air jump is allowed.
			body.linearVelocity = new Vector3(0, -1f, 0);
			player.Jump();
			Assert.Equal(-1f, body.linearVelocity.y);

			// One step on the ground gives the air jump back; with no stamina its height is scaled
			// by the tired factor, compared to one decimal.
			player.m_groundContact = true;
			Host.Step();
			player.m_groundContact = false;
			player.m_stamina = 0f;
			player.Jump();
			Assert.Equal(8f * 1.2f * player.m_jumpForceTiredFactor, body.linearVelocity.y, 1);
		});
	}

	[Theory]
	[InlineData("dead")]
	[InlineData("attacking")]
	[InlineData("encumbered")]
	[InlineData("dodging")]
	[InlineData("staggered")]
	public void NoMidAirJumpWhileUnableToJump(string state)
	{
		Game.WithPlayer(player =>
		{
			Game.Equip(player, "RD_double_jump");
			player.m_groundContact = false;
			switch (state)
			{
				case "dead": player.SetHealth(0); break;
				case "attacking": player.m_inAttack = true; break;
				case "encumbered": player.m_encumbered = true; break;
				case "dodging": player.m_inDodge = true; break;
				case "staggered": player.m_staggering = true; break;
			}

			player.Jump();
			// The body starts at rest, so a zero velocity proves that each blocking state
			// suppressed the air jump.
			Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>()!.linearVelocity);
		});
	}

	[Fact]
	public void AlwaysDayLightsTheNight()
	{
		var env = EnvMan.instance!;
		var setup = env.GetCurrentEnvironment()!;
		// A day fraction of 0.9 is night, so without the belt the light and fog must take their
		// night values.
		env.m_dayFraction = env.m_smoothDayFraction = 0.9f;
		try
		{
			Game.WithPlayer(player =>
			{
				env.SetEnv(setup, 0f, 1f, 0f, 0f, 0.02f);
				Assert.Equal(setup.m_fogDensityNight, RenderSettings.fogDensity);
				Assert.Equal(setup.m_lightIntensityNight, env.m_dirLight!.intensity);

				Game.Equip(player, "RD_cinto_alwaysday");
				env.SetEnv(setup, 0f, 1f, 0f, 0f, 0.02f);
				// With the belt, night uses day intensity × 0.88 and day fog × 1.08, and the sun
				// color moves 8% toward (0.92, 0.94) with blue set to 1; for a red of 1 that gives
				// 0.9936.
				Assert.Equal(setup.m_lightIntensityDay * 0.88f, env.m_dirLight.intensity, 5);
				Assert.Equal(setup.m_fogDensityDay * 1.08f, RenderSettings.fogDensity, 5);
				var white = setup.m_sunColorDay;
				var expected = new Color(white.r + 0.08f * (0.92f - white.r), white.g + 0.08f * (0.94f - white.g), 1f);
				Assert.Equal(expected, env.m_dirLight.color);
				Assert.Equal(expected * env.m_dirLight.intensity, Shader.GetGlobalColor("_SunColor"));
				Assert.Equal(RenderSettings.fogColor, Shader.GetGlobalColor("_SunFogColor"));
				// Only the lighting changes; the day fraction stays at night.
				Assert.Equal(0.9f, env.m_smoothDayFraction);

				env.m_dayFraction = env.m_smoothDayFraction = 0.5f;
				env.SetEnv(setup, 0f, 1f, 0f, 0f, 0.02f);
				// In real daytime the belt adds no 0.88 dimming.
				Assert.Equal(setup.m_lightIntensityDay, env.m_dirLight.intensity, 5);
			});
		}
		finally
		{
			env.m_dayFraction = env.m_smoothDayFraction = 0.5f;
		}
	}

	private static Character SpawnTroll(float health)
	{
		var troll = UnityEngine.Object.Instantiate(ZNetScene.instance!.GetPrefab("Troll")!);
		// Max and current health are set alike, so each damage step shows as an exact number.
		troll.GetComponent<Character>()!.SetMaxHealth(health);
		troll.GetComponent<Character>()!.SetHealth(health);
		return troll.GetComponent<Character>()!;
	}

	/// <summary>Seeds the engine's random numbers so that the next roll against the chance procs, or not.</summary>
	private static void SeedForProc(float chance, bool proc = true)
	{
		// Seeds are tried from 0 upward; a roll at or below the chance counts as a proc. The
		// matching seed is set again so that the next roll repeats it.
		for (int seed = 0;; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.value <= chance != proc) continue;
			UnityEngine.Random.InitState(seed);
			return;
		}
	}

	private static HitData Hit(Player player) =>
		new() { m_hitType = HitData.HitType.PlayerHit, m_damage = { m_slash = 10f }, m_attacker = player };

	[Fact]
	public void BleedingDrainsTenPercentOverTenSeconds()
	{
		var dot = Game.DB.GetStatusEffect("SE_Bleeding_DOT".GetStableHashCode())!;
		Assert.Equal("vfx_bleeding_rd_extras", dot.m_startEffects.m_effectPrefabs.Single().m_prefab!.name);
		// Exactly one SE_Bleeding_DOT may exist in the database.
		Assert.Single(Game.DB.m_StatusEffects, se => se.name == "SE_Bleeding_DOT");

		Game.WithPlayer(player =>
		{
			Game.Equip(player, "RD_cleaver_bleeding_04");
			var troll = SpawnTroll(500f);
			SeedForProc(0.20f);
			troll.Damage(Hit(player));
			// The 10 slash hit takes 500 to 490. The first tick after 0.02 s takes 5 more, and
			// after 11 s the total drain is 50, which is 10% of 500, leaving 440 with the effect
			// gone.
			Assert.Equal(490f, troll.GetHealth());
			Assert.True(troll.GetSEMan().HaveStatusEffect(dot.NameHash()));

			Host.Step(0.02f);
			Assert.Equal(485f, troll.GetHealth());
			Host.Run(11f);
			Assert.Equal(440f, troll.GetHealth());
			Assert.False(troll.GetSEMan().HaveStatusEffect(dot.NameHash()));
			UnityEngine.Object.Destroy(troll.gameObject);
		});
	}

	[Fact]
	public void NoBleedWhenTheHitIsBlockedLateOrMissesTheChance()
	{
		int dot = "SE_Bleeding_DOT".GetStableHashCode();
		Game.WithPlayer(player =>
		{
			Game.Equip(player, "RD_cleaver_bleeding_01");
			var troll = SpawnTroll(500f);

			// A blocked hit gives no bleed even when the roll is forced to succeed.
			troll.m_blocking = true;
			SeedForProc(0.10f);
			troll.Damage(Hit(player));
			Assert.False(troll.GetSEMan().HaveStatusEffect(dot));
			troll.m_blocking = false;

			// A bleed proc RPC followed 2.5 s later by a damage RPC gives no bleed, so the proc
			// does not carry over to a late hit.
			troll.m_nview!.InvokeRPC("VE_BleedProc", 0);
			Host.Run(2.5f);
			troll.m_nview.InvokeRPC("RPC_Damage", new HitData { m_damage = { m_slash = 10f } });
			Assert.False(troll.GetSEMan().HaveStatusEffect(dot));

			// A roll forced above the 10% chance gives no bleed.
			SeedForProc(0.10f, proc: false);
			troll.Damage(Hit(player));
			Assert.False(troll.GetSEMan().HaveStatusEffect(dot));
			UnityEngine.Object.Destroy(troll.gameObject);
		});
	}
}
