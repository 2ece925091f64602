/*
 * Plain data holder with six text properties and three integers, and no logic or validation.
 */
using System;

namespace ProjectExplorer
{
    public class Par
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string Designation { get; set; }
        
        public string Description { get; set; }

        public string Html { get; set; }

        public int Index { get; set; }

        public int Subindex { get; set; }

        public int Value { get; set; }
    }
}
