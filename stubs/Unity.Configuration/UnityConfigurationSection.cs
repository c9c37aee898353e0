// Stand-in for UnityConfigurationSection of the Unity.Configuration package, which no registry here serves.
// Written for this project from its callers: it reads the <unity> section of Web.config
// (<alias alias= type=/>, <namespace name=/>, <assembly name=/>, <container name=> with <register type= mapTo=/>)
// and registers those type mappings in a container.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        public const string SectionName = "unity";

        private XElement section;

        protected override void DeserializeSection(XmlReader reader)
        {
            section = XElement.Load(reader);
        }

        public ContainerElementCollection Containers
        {
            get { return new ContainerElementCollection(this, section); }
        }

        internal Type ResolveType(string name)
        {
            XNamespace ns = section.Name.Namespace;
            XElement alias = section.Elements(ns + "alias").FirstOrDefault(c => (string)c.Attribute("alias") == name);
            if (alias != null)
            {
                name = (string)alias.Attribute("type");
            }
            Type type = Type.GetType(name);
            if (type != null)
            {
                return type;
            }
            foreach (string assembly in section.Elements(ns + "assembly").Select(c => (string)c.Attribute("name")))
            {
                foreach (string prefix in new[] { "" }.Concat(section.Elements(ns + "namespace").Select(c => (string)c.Attribute("name") + ".")))
                {
                    type = Type.GetType(prefix + name + ", " + assembly);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            throw new ConfigurationErrorsException("The type " + name + " of the unity section could not be resolved.");
        }
    }

    public class ContainerElementCollection
    {
        private readonly UnityConfigurationSection section;

        private readonly XElement element;

        internal ContainerElementCollection(UnityConfigurationSection section, XElement element)
        {
            this.section = section;
            this.element = element;
        }

        // the container without a name (or the first one)
        public ContainerElement Default
        {
            get
            {
                IEnumerable<XElement> containers = element.Elements(element.Name.Namespace + "container");
                XElement container = containers.FirstOrDefault(c => string.IsNullOrEmpty((string)c.Attribute("name"))) ?? containers.First();
                return new ContainerElement(section, container);
            }
        }
    }

    public class ContainerElement
    {
        private readonly UnityConfigurationSection section;

        private readonly XElement element;

        internal ContainerElement(UnityConfigurationSection section, XElement element)
        {
            this.section = section;
            this.element = element;
        }

        public void Configure(IUnityContainer container)
        {
            foreach (XElement register in element.Elements(element.Name.Namespace + "register"))
            {
                Type from = section.ResolveType((string)register.Attribute("type"));
                string mapTo = (string)register.Attribute("mapTo");
                container.RegisterType(from, mapTo == null ? from : section.ResolveType(mapTo), (string)register.Attribute("name"));
            }
        }
    }
}
