/*
 * Defines the fixed set of ten avatar equipment slots as shared singleton instances. The static
 * constructor numbers them: id follows the order of the full list, sort follows a separate display
 * order, and four slots are flagged non-removable. JSON stores a slot as its name and reads it
 * back through ByName. Deserialized values are therefore the same instances, so reference
 * equality, hashing by id and the int conversion all stay consistent.
 */
using System;
using Newtonsoft.Json;


namespace drataVio.models.types {
    [JsonConverter(typeof(Converter))]
    public sealed class Slot : IEquatable<Slot>, IComparable<Slot> {
        public sealed class Converter : JsonConverter {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
                writer.WriteValue((value as Slot).name);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
                string value = reader.Value as string;
                if (value == null) {
                    throw new ArgumentException("slot must not be null");
                }
                else if (existingValue != null) {
                    // Either way the result is the shared instance from ByName, so unknown names
                    // throw ArgumentException.
                    existingValue = ByName(value);
                    return existingValue;
                }
                return ByName(value);
            }

            public override bool CanConvert(Type objectType) {
               return objectType == typeof(Slot);
            }
        }

        public static readonly Slot body    = new Slot { name = "body"    };
        public static readonly Slot face    = new Slot { name = "face"    };
        public static readonly Slot dress   = new Slot { name = "dress"   };
        public static readonly Slot eyepatch= new Slot { name = "eyepatch"};
        public static readonly Slot cape    = new Slot { name = "cape"    };
        public static readonly Slot beard   = new Slot { name = "beard"   };
        public static readonly Slot hair    = new Slot { name = "hair"    };
        public static readonly Slot helmet  = new Slot { name = "helmet"  };
        public static readonly Slot bracer  = new Slot { name = "bracer"  };
        public static readonly Slot frame   = new Slot { name = "frame"   };

        public static readonly Slot[] ALL_SLOTS;
        public static readonly Slot[] SORTED_SLOTS;

        /// <summary>
        /// Runs after the field initializers above, so all ten instances exist when they are
        /// numbered.
        /// </summary>
        static Slot() {
            Slot[] slotsUnsorted = new Slot[] { body, face, dress, eyepatch, cape, beard, hair, helmet, bracer, frame };
            // face and frame are left out, so their sort stays 0 and they compare equal to body.
            Slot[] slotsSorted = new Slot[] { body, dress, eyepatch, cape, beard, hair, helmet, bracer };
            Slot[] slotsNonRemovable = new Slot[] { body, face, dress, hair };

            for (int i = 0; i < slotsUnsorted.Length; i++) {
                // id is the position in this list, so hair gets 6; the implicit int conversion
                // returns it.
                slotsUnsorted[i].id = i;
            }
            for (int j = 0; j < slotsSorted.Length; j++) {
                slotsSorted[j].sort = j;
            }
            for (int k = 0; k < slotsNonRemovable.Length; k++) {
                slotsNonRemovable[k].nonRemovable = true;
            }

            ALL_SLOTS = slotsUnsorted;
            SORTED_SLOTS = slotsSorted;
        }
        
        private int id { get; set; }
        private string name { get; set; }
        private int sort { get; set; }

        /// <summary>
        /// True for body, face, dress and hair, set once in the static constructor.
        /// </summary>
        public bool nonRemovable { get; private set; }

        public static implicit operator int(Slot slot) {
            return slot.id;
        }

        public static Slot ByName(string name) {
            switch (name) {
                case "body":  return body;
                case "face":  return face;
                case "dress": return dress;
                case "eyepatch": return eyepatch;
                case "cape":  return cape;
                case "beard": return beard;
                case "hair":  return hair;
                case "helmet":return helmet;
                case "bracer":return bracer;
                case "frame": return frame;
                default: throw new ArgumentException("no slot for name = " + name);
            }
        }

        public bool Equals(Slot other) {
            // Slot does not overload ==, so this is reference equality, which matches value
            // identity because every slot is a singleton.
            return this == other;
        }

        public int CompareTo(Slot other) {
            // Orders by display position; dress (1) against helmet (6) gives -5.
            return this.sort - other.sort;
        }

        public override bool Equals(object obj) {
            return this == obj;
        }

        public override int GetHashCode() {
            return id;
        }
    }
}
