using UnityEngine;
using Xunit;

namespace Seldevex.Tests
{
	public class LocationTests : GameTest
	{
		[Fact]
		public void EntersTheGlade()
		{
			LocationScene.Enter("LS10#EN_10.10");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
		}
	}
}
