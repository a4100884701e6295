using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// One configuration setting as Config gets it: "name=value" writes the value, "name" alone
  /// reads it.
  /// </summary>
  internal class ConfigSetting {
    private readonly string name;
    private readonly string value;

    internal ConfigSetting(JString setting) {
      string text = JString.ToString(setting);
      int equals = text.IndexOf('=');
      name = (equals < 0 ? text : text.Substring(0, equals)).Trim();
      value = equals < 0 ? null : text.Substring(equals + 1);
    }

    // Setting names match without regard to case.
    internal bool Is(JString settingName) {
      return string.Equals(name, JString.ToString(settingName), StringComparison.OrdinalIgnoreCase);
    }

    internal bool IsRead() {
      return value == null;
    }

    internal int GetInt() {
      return int.Parse(value.Trim());
    }

    internal JString GetValue() {
      return JString.ValueOf(value);
    }

    internal bool GetBool() {
      string text = value.Trim();
      return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
    }

    internal JString GetTrimmedValue() {
      return JString.ValueOf(value.Trim());
    }
  }
}
