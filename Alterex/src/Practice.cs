/*
 * Empty class with only a parameterless constructor; it holds no data.
 */
namespace Alterex
{
    public class Practice
    {
        public Practice() {
        }
    }
}
