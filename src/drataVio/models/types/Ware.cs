/*
 * Immutable bundle of five resource amounts: money and four goods. Arithmetic operators always
 * return new instances, and equality compares all five amounts. The string indexer reads an amount
 * by the same names that WareTypes.ALL lists.
 */
using System;
using Newtonsoft.Json;

namespace drataVio.models.types {
    public sealed class Ware {
        public readonly int money;
        public readonly int amber;
        public readonly int cloth;
        public readonly int iron;
        public readonly int silver;

        /// <summary>
        /// Marks this constructor for Newtonsoft.Json, which fills the five readonly fields through
        /// its parameters.
        /// </summary>
        [JsonConstructor]
        public Ware(int money, int amber, int cloth, int iron, int silver) {
            this.money = money;
            this.amber = amber;
            this.cloth = cloth;
            this.iron = iron;
            this.silver = silver;
        }

        public Ware(Ware w) : this(w.money, w.amber, w.cloth, w.iron, w.silver) {
        }

        public Ware(int money) : this(money, 0, 0, 0, 0) {
        }

        public bool IsEmpty {
            get { return money == 0 && amber == 0 && cloth == 0 && iron == 0 && silver == 0; }
        }

        public bool EverythingInUse {
            // True only when all five amounts are non-zero; negative amounts also count.
            get { return money != 0 && amber != 0 && cloth != 0 && iron != 0 && silver != 0; }
        }

        public override bool Equals(object obj) {
            var w = obj as Ware;
            return w != null && w.money == money && w.amber == amber && 
                w.cloth == cloth &&  w.iron == iron && w.silver == silver;
        }

        public override int GetHashCode() {
            return 0;
        }

        public int this[string res] {
            get {
                switch (res) {
                    case "money":
                        return money;
                    case "amber":
                        return amber;
                    case "cloth":
                        return cloth;
                    case "iron":
                        return iron;
                    case "silver":
                        return silver;
                    default:
                        // Any name outside the five resources throws, including null.
                        throw new ArgumentException("resource type " + res + " invalid");
                }
            }
        }

        public static bool operator <=(Ware w1, Ware w2) {
            // Comparison is component-wise, so it is only a partial order: for (10,0,0,0,0) and
            // (0,5,0,0,0), both <= and >= are false.
            return w1.money <= w2.money &&
                w1.amber <= w2.amber &&
                w1.cloth <= w2.cloth &&
                w1.iron <= w2.iron &&
                w1.silver <= w2.silver;
        }

        public static bool operator >=(Ware w1, Ware w2) {
            return w1.money >= w2.money &&
                w1.amber >= w2.amber &&
                w1.cloth >= w2.cloth &&
                w1.iron >= w2.iron &&
                w1.silver >= w2.silver;
        }

        public static Ware operator *(Ware w1, int scalar) {
            // Scales every amount, so (3,1,0,0,0) * 4 gives (12,4,0,0,0); overflow wraps, since
            // int arithmetic is unchecked by default.
            return new Ware(w1.money * scalar, w1.amber * scalar, w1.cloth * scalar,
                w1.iron * scalar, w1.silver * scalar);
        }

        public static Ware operator -(Ware w1, Ware w2) {
            // Subtraction is not clamped, so results can hold negative amounts.
            return new Ware(w1.money - w2.money, w1.amber - w2.amber, w1.cloth - w2.cloth,
                w1.iron - w2.iron, w1.silver - w2.silver);
        }

        public static Ware operator -(Ware w) {
            // Negates each amount, so -w equals new Ware(0) - w.
            return new Ware(-w.money, -w.amber, -w.cloth, -w.iron, -w.silver);
        }
    }
}
