/// <summary>
/// One character of a word to clear: the key id that clears it and its Block.
/// </summary>
public class Target
{
	public int id;
	public Block target;
}
