using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue: the login jobs against the server stand-in.
public class LoginTests
{
	[Fact]
	public void EnteringTheCityLoadsHeroesWeaponsAndAbilities()
	{
		string screen = TestGame.EnterCity();
		Assert.Contains("[UITopBar]", screen);
		Assert.Contains("[UITrain]", screen);
		Assert.True(Role.Instance.Heros.Length > 0);
		Assert.True(Role.Instance.Weapons.Count > 0);
		Assert.Contains(Role.Instance.Heros, h => h.weapon.WeaponEquipHeroID == h.HeroID);
		Assert.True(Role.Instance.Abilitys.Count > 0);
	}
}
