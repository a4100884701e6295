using System.Collections;

namespace nsoftware.core.j2cs {
  /// <summary>
  /// A list: add, get, count and remove by index.
  /// </summary>
  internal class JVector : ArrayList {
    internal void AddElement(object item) {
      Add(item);
    }

    internal object ElementAt(int index) {
      return this[index];
    }

    internal int Size() {
      return Count;
    }

    internal void RemoveElementAt(int index) {
      RemoveAt(index);
    }
  }
}
