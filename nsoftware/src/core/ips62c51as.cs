using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// One configuration setting as Config gets it: "name=value" writes the value, "name" alone
  /// reads it.
  /// </summary>
  internal class ips62c51as {
    private readonly string name;
    private readonly string value;

    internal ips62c51as(JString setting) {
      string text = JString.ToString(setting);
      int equals = text.IndexOf('=');
      name = (equals < 0 ? text : text.Substring(0, equals)).Trim();
      value = equals < 0 ? null : text.Substring(equals + 1);
    }

    // Setting names match without regard to case.
    internal bool a(JString settingName) {
      return string.Equals(name, JString.ToString(settingName), StringComparison.OrdinalIgnoreCase);
    }

    internal bool b() {
      return value == null;
    }

    internal int c() {
      return int.Parse(value.Trim());
    }

    internal JString d() {
      return JString.ValueOf(value);
    }

    internal bool e() {
      string text = value.Trim();
      return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
    }

    internal JString g() {
      return JString.ValueOf(value.Trim());
    }
  }
}
