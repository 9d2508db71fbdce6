using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void SysLangFromUiCulture()
	{
		Game.Reset("de-DE");
		Assert.Null(LevelsData.getSysLang());
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		Assert.Equal("ru", LevelsData.getSysLang());
	}
}
