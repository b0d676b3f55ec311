/*
 * Contract for any source that can produce a PemObject on demand.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
	public interface PemObjectGenerator
	{
		PemObject Generate();
	}
}
