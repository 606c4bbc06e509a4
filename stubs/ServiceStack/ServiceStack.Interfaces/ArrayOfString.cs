// Stand-in for ServiceStack.Interfaces: ArrayOfString, a list of strings that serializes as a plain array.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ServiceStack
{
    [CollectionDataContract(ItemName = "String")]
    public class ArrayOfString : List<string>
    {
        public ArrayOfString() { }

        public ArrayOfString(IEnumerable<string> collection) : base(collection) { }

        public ArrayOfString(params string[] args) : base(args) { }
    }
}
