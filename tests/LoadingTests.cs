using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingTests
{
	[Fact]
	public void Loading_loads_the_game_scene_after_half_a_second()
	{
		Engine.Reset();
		string cargada = null;
		Engine.loadScene = nombre => cargada = nombre;
		new GameObject("Loading", typeof(loading));
		for (int i = 0; i < 27; i++) Engine.Frame(1 / 60f);
		Assert.Null(cargada);
		for (int i = 0; i < 6; i++) Engine.Frame(1 / 60f);
		Assert.Equal("cp8", cargada);
		Assert.Empty(Engine.objects);
	}
}
