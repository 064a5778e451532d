public static class ComponentsScene
{
	public static void Run()
	{
	}
}
