/*
 * Internal ClipperLib exception type that carries only a description message.
 */
namespace ClipperLib{
      internal class ClipperException : System.Exception
      {
          public ClipperException(string description) : base(description) {}
      }
}
