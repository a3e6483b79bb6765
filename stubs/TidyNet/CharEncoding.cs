// Stand-in for TidyNet.CharEncoding: the character encoding of Tidy's input and output.
namespace TidyNet
{
    public enum CharEncoding
    {
        UTF8
    }
}
