using System.Collections.Generic;

namespace BatchTool.AdditionalParametersProvider
{
    /// <summary>
    /// Holds the additional parameters that are passed to a batch run.
    /// </summary>
    public interface IAdditionalParametersProvider
    {
        List<AdditionalParameter> AdditionalParameters { get; set; }
    }

    /// <summary>
    /// One additional parameter: a name and, where it has one, a value.
    /// </summary>
    public class AdditionalParameter
    {
        public string Parameter { get; set; }

        public string Value { get; set; }
    }
}
