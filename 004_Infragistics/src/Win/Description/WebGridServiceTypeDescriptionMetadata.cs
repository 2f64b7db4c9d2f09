namespace Infragistics.Win.Description
{
    using System;
    using System.Collections.Generic;

    // WebGridServiceType metadata.
    public class WebGridServiceTypeDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata;

        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            // The dictionary is built once and shared by every context; later calls reuse the same
            // filled instance.
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // Returns early if this context already holds the metadata, so registering the same
            // type twice never repeats the referenced registrations.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            // Marking _metadata as seen before registering the referenced types
            // avoids recursion if their registration leads back here.
            context.MarkSeen(_metadata);

            WebGridTypeDescriptionMetadata.Register(context);
            WebColumnMovingServiceDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GridServiceType";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            // Each value is a kind tag, optionally followed by a colon and a name; Grid and Cms
            // name exported types, which are registered separately in EnsureMetadata.
            metadata["Grid"] = "ExportedType:WebGridType";
            metadata["CrudService"] = "Unknown";
            metadata["Cms"] = "ExportedType:WebColumnMovingService";
        }

        // Called by consumers to register the metadata.
        public static void Register(TypeDescriptionContext context)
        {
            // Referenced types are registered before this type's own constructor and metadata.
            EnsureMetadata(context);

            // Register the typeName to create object
            context.RegisterDescriptionConstructor("WebGridServiceType",
                () => { return new WebGridServiceTypeDescription(); })
                ;

            // And then register the metadata to create the TypeDescription.
            context.Register("WebGridServiceType", _metadata);
        }
    }
}
