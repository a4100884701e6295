using System;
using System.ComponentModel;

namespace nsoftware.core {
	/// <summary>
	/// The licence check of the components. No licence is issued for this build, so every runtime
	/// licence, an empty one included, is refused.
	/// </summary>
	internal static class ips62c18b3 {
		internal static void x(int product, Type component, string runtimeLicense) {
			throw new LicenseException(component, null, "No valid license was found for " + component.Name + " (product " + product + ").");
		}
	}
}
