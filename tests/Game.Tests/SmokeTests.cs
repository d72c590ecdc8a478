using Xunit;

namespace Game.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void RoundStarts()
		{
			var director = Play.Round();
			Assert.NotNull(director.Player);
			Assert.Contains("robot:", Play.Screen());
		}
	}
}
