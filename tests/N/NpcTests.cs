/*
 * Tests the NPC manager and NPC frogs: the spawn cap, disabling NPCs, target finding for actions,
 * path following, zombie chasing and the spawner. Each test plays a scene from tests/N and checks
 * printed lines, fjNPCManager state or frog positions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class NpcTests : World
{
	[Fact]
	public void N1_CapFromSetMaxSpawnHoldsUntilADestroyedFrogIsDropped()
	{
		Play("N/n1.scene");
		Assert.True(Printed("maxNPC = 2"));
		Assert.True(Printed("NPCFrogs = A, C"));
		fjNPCManager m = fjNPCManager.GetInstance();
		// Only C is listed by now, so one of the two slots is free.
		Assert.True(m.OKToSpawn());
		Assert.Equal("C", m.NPCFrogs.Single().name);
		// Adding C a second time fills the cap of 2, so entries are counted rather than distinct
		// frogs.
		m.AddNPC(m.NPCFrogs[0].gameObject);
		Assert.False(m.OKToSpawn());
	}

	[Fact]
	public void N2_DisableNPCsKillsTheNpcFrogAndStopsTheSpawner()
	{
		PlayFrog("N/n2.scene");
		Assert.True(Printed("NPCFrogs = NpcFrog(Clone)"));
		Assert.Contains("_fjNPCManagerGameObject fjNPCManager.NPCFrogs = ", Output);
		Assert.True(Printed("Ragdoll fjRagdollController.isDead = true"));
		Assert.True(Printed("Frog/FrogSystem(Clone)/Ragdoll fjRagdollController.isDead = false"));
		Assert.Single(Object.FindObjectsOfType<fjFrogData>(), f => f.isNPC);
	}

	[Fact]
	public void N3_ActionsFindTheirNumberedTargetOrFallBackToTheFirst()
	{
		Play("N/n3.scene");
		// The court number comes from the run itself. It is read from the first "seek target
		// courtN" line, and the target must be the Court with that number.
		string n = Output.Select(l => Regex.Match(l, "seek target court(\\d)")).First(x => x.Success).Groups[1].Value;
		Assert.True(Printed("Npc fjNPCActions.target = Court" + n));
		Assert.True(Printed("Lost fjNPCActions.target = Gallery"));
	}

	[Fact]
	public void N4_NpcWalksItsPathAroundTheWallAndZombieChasesThePlayerInRange()
	{
		PlayFrog("N/n4.scene");
		Assert.True(Printed("find path (20.0, 0.0, 11.0)"));
		Assert.True(Printed("Far/FrogSystem(Clone)/Character position = (0.000, 0.000, -12.000)"));
		// Returns the first number after "= (" on the first output line that starts with the given
		// name, which is that object's x.
		float x(string who) => float.Parse(Regex.Match(Output.First(l => l.StartsWith(who)), "= \\(([-0-9.]+)").Groups[1].Value);
		Assert.True(x("Zombie") > -4f);
		Assert.True(x("Walker") > 22f);
		Vector3 end = Obj("Walker/FrogSystem(Clone)/Character").transform.position;
		Assert.True(Vector3.Distance(end, new Vector3(20, 0, 11)) < 0.5f);
	}

	[Fact]
	public void N6_SpawnerPlacesNpcFrogsUpToTheCap()
	{
		PlayFrog("N/n6.scene");
		// Positions are sorted by x so the checks do not depend on the order FindObjectsOfType
		// returns.
		Vector3[] at = Object.FindObjectsOfType<fjFrogData>().Where(f => f.isNPC).Select(f => f.frog.fCharacter.transform.position).OrderBy(p => p.x).ToArray();
		Assert.Equal(2, at.Length);
		Assert.True(Vector3.Distance(at[0], new Vector3(-10, 0, 10)) < 0.1f);
		Assert.True(Vector3.Distance(at[1], new Vector3(10, 0, 10)) < 0.1f);
	}
}
