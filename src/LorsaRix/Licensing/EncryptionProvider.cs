/*
 * Lists cipher algorithms that licensing code can select.
 */
namespace LorsaRix.Licensing
{
    internal enum EncryptionProvider
    {
        DES,
        RC2,
        Rijndael,
        TripleDES,
        RC4
    }
}
