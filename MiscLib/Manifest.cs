/*
 * Root object the manifest XML deserializes into, holding its entries.
 */
namespace MiscLib
{
	public struct Manifest
	{
        public ManifestHexFileInfo[] files;
	}
}
