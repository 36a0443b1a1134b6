// Stand-in for the maker's key library (Daldevel.Picky): a PEM document.
using System.Text;

namespace Daldevel.Picky;

public class Pem
{
    private readonly string text;

    internal Pem(string text)
    {
        this.text = text;
    }

    public byte[] ToData()
    {
        return Encoding.UTF8.GetBytes(this.text);
    }
}
