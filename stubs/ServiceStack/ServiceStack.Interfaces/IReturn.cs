// Stand-in for ServiceStack.Interfaces: the request DTO markers IReturn / IReturn<T>.
namespace ServiceStack
{
    public interface IReturn { }

    public interface IReturn<T> : IReturn { }
}
