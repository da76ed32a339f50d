/*
 * Encrypts and decrypts string values, taking a string and returning a string.
 */
namespace Melrono.Bot.Oscova.Interfaces
{
    public interface ICryptographer
    {
        string Encrypt(string value);
        string Decrypt(string value);
    }
}
