using System.Collections;

namespace nsoftware.core.j2cs {
  /// <summary>
  /// A list: add, get, count and remove by index.
  /// </summary>
  internal class ips62c51k : ArrayList {
    internal void h(object item) {
      Add(item);
    }

    internal object b(int index) {
      return this[index];
    }

    internal int d() {
      return Count;
    }

    internal void a(int index) {
      RemoveAt(index);
    }
  }
}
