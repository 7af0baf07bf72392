namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// Key numbering of documents
	/// </summary>
	public class ZZHDKeyLib : BLogic
	{
	}
}
