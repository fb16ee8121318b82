/*
 * Names the two ways to treat a copy target: skip it or overwrite it.
 */
namespace Copying
{
    internal enum CopyMode
    {
        Skip = 0,
        Overwrite = 1,
    }
}
