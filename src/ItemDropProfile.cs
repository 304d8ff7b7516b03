/*
 * Describes what an item drop produces and builds that object in the current map. FromString and
 * GroupFromString turn '|'-separated text, such as GOLD|lo|hi, a keyword or an object type name,
 * into profiles. Each profile holds an object type, a Chance value, a value range and a freeze
 * flag, and ToString writes most profiles back in the same text form. CreateObject then makes the
 * object, sets its gold value, pickup value or equipment, picks its sound and adds it to
 * Game.CurrentMap.
 */
using System;

using System.Drawing;
using static DragonTrap.GameEngine;


namespace DragonTrap
{
    class ItemDropProfile
    {
        /// <summary>
        /// Set by a leading '*' in the text; it makes CreateObject play the special-item sound,
        /// call SetAsSingleMove and pass true to AddObject.
        /// </summary>
        private bool freezeOnAppear;
        private ObjectType item;
        private int chance;
        /// <summary>
        /// For coins these bounds are the gold range. For plain pickups they are the range the
        /// pickup's Value is drawn from, which is then used as an ObjectType.
        /// </summary>
        private int lowerBound;
        private int upperBound;

        public bool IsSingleMove { get { return freezeOnAppear; } }
        public int Chance { get { return chance; } }
        public ObjectType Item { get { return item; } }
    

        /// <summary>
        /// Only GOLD and HEALTH expand to several profiles, and their Chance values rise across the
        /// group to end at 100. Any other text yields a one-element array from FromString, whose
        /// element may be null.
        /// </summary>
        public static ItemDropProfile []GroupFromString(string generatingString)
        {
            string []tokens = generatingString.Split('|');
            ItemDropProfile []profs = null;
            
            // The '*' prefix is not stripped here, so '*GOLD|...' falls through to the
            // single-profile branch.
            if (tokens[0].Equals("GOLD"))
            {
                profs = new ItemDropProfile[3];
                // GOLD|10|30 gives a Coin profile with chance 90 and bounds 10 to 30, followed by
                // pickups bounded 83 to 85 and 86 to 87.
                profs[0] = FromString(generatingString);
                profs[1] = new ItemDropProfile(ObjectType.ItemPickup, 99, 83, 85);
                profs[2] = new ItemDropProfile(ObjectType.ItemPickup, 100, 86, 87);
            }
            else if (tokens[0].Equals("HEALTH"))
            {
                profs = new ItemDropProfile[3];
                // HEALTH ignores any further tokens.
                profs[0] = new ItemDropProfile(ObjectType.Heart, 95, -1, -1);
                profs[1] = new ItemDropProfile(ObjectType.LargeHeart, 99, -1, -1);
                profs[2] = new ItemDropProfile(ObjectType.ItemPickup, 100, 77, 77);
            }
            else
            {
                profs = new ItemDropProfile[1];
                profs[0] = FromString(generatingString);
            }

            return profs;
        }

        public static ItemDropProfile FromString(string generatingString)
        {
            string[] tokens = generatingString.Split('|');
            bool freeze = false;
            int gmin, gmax;
            ObjectType item;

            // Requiring a length above 1 keeps a lone '*' from being stripped to an empty keyword.
            if (tokens[0].Length > 1 && tokens[0].Substring(0, 1).Equals("*"))
            {
                freeze = true;
                tokens[0] = tokens[0].Substring(1).Trim();
            }
            if (tokens[0].Equals("GOLD"))
            {
               
                // GOLD needs two integer tokens after it; int.Parse throws on non-numeric text,
                // and the array access throws when there are too few tokens.
                gmin = int.Parse(tokens[1]);
                gmax = int.Parse(tokens[2]);
                // The fixed keywords use the four-argument constructor, so a '*' prefix on them is
                // dropped and freezeOnAppear stays false.
                return new ItemDropProfile(ObjectType.Coin, 90, gmin, gmax);
            }
            else if (tokens[0].Equals("HEALTH"))
            {
                return new ItemDropProfile(ObjectType.Heart, 100, -1, -1);
            }
            else if (tokens[0].Equals("FIREBALL"))
            {
                // Each spell keyword pins both bounds to one value, which ToString maps back to
                // the same keyword.
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 83, 83);
            }
            else if (tokens[0].Equals("TORNADO"))
            {
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 84, 84);
            }
            else if (tokens[0].Equals("ARROW"))
            {
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 85, 85);
            }
            else if (tokens[0].Equals("BOOMERANG"))
            {
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 86, 86);
            }
            else if (tokens[0].Equals("LIGHTNING"))
            {
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 87, 87);
            }
            else if (tokens[0].Equals("MEDICINE"))
            {
                return new ItemDropProfile(ObjectType.ItemPickup, 100, 77, 77);
            }
            else if (tokens[0].Equals("EQUIPMENT"))
            {
                // The second token is kept as text and is only resolved by ItemBehavior.SetItem in
                // CreateObject.
                return new ItemDropProfile(tokens[1], freeze);
            }
            else if (!tokens[0].Equals("") && !tokens[0].Equals("none"))
            {
                item = Utility.ParseObjectTypeString(tokens[0]);
                return new ItemDropProfile(item, freeze);
            }
            return null;
        }

        
        /// <summary>
        /// Left empty by the other constructors; a non-empty value marks an equipment drop in
        /// CreateObject and ToString.
        /// </summary>
        string equipmentString = "";
        public ItemDropProfile(string p_equipString, bool p_freeze)
        {
            equipmentString = p_equipString;
            item = ObjectType.ItemPickup;
            chance = 100;
            upperBound = 0;
            lowerBound = 0;
            freezeOnAppear = p_freeze;
        }

        public ItemDropProfile(ObjectType p_item, int p_chance, int p_lower, int p_upper)
        {
            item = p_item;
            chance = p_chance;
            lowerBound = p_lower;
            upperBound = p_upper;
            freezeOnAppear = false;
        }
        /// <summary>
        /// The bounds keep their default 0 here.
        /// </summary>
        public ItemDropProfile(ObjectType p_item, bool p_freeze)
        {
            item = p_item;
            freezeOnAppear = p_freeze;
            chance = 100;
        }

        public GameObject CreateObject(PointF location)
        {
            return CreateObject(location.X, location.Y);
        }
        public GameObject CreateObject(float x, float y)
        {
            int goldAmount = 0;
            GameObject obj = null;
            Point equipIndices = Point.Empty;
            ItemBehavior itemBehavior = null;


            if (item == ObjectType.Coin)
            {
                if (Game.GetItemByName("LUCKY SWORD").State == EquipItemState.Equipped)
                {
                    // With the LUCKY SWORD equipped, only the upper half of the range is used.
                    // Lower 10 and upper 30 give RandomInt(30 - 20/2, 30), which is RandomInt(20,
                    // 30).
                    goldAmount = Utility.RandomInt(upperBound - (upperBound - lowerBound) / 2, upperBound);
                }
                else
                {
                    goldAmount = Utility.RandomInt(lowerBound, upperBound);
                }
                // Amounts above 20 become a MoneyBag and smaller ones a Coin; both keep the amount
                // as the behavior's Value.
                if (goldAmount > 20)
                {
                    obj = ObjectFactory.CreateObjectOfType(ObjectType.MoneyBag);
                }
                else
                {
                    obj = ObjectFactory.CreateObjectOfType(ObjectType.Coin);
                }
                itemBehavior = ((ItemBehavior)obj.ObjectBehavior);
                itemBehavior.Value = goldAmount;
                Framework.PlaySound(itemBehavior.DropSound);
            }            
            else
            {
                obj = ObjectFactory.CreateObjectOfType(item);
                itemBehavior = ((ItemBehavior)obj.ObjectBehavior);
                if ( item == ObjectType.ExtraHeart)
                {
                    // At 8 hearts no ExtraHeart is placed and null is returned; the object already
                    // created is simply never added.
                    if (Game.GetPlayerStats().Hearts == 8)
                    {
                        return null;
                    }
                }

                else if ( item == ObjectType.ItemPickup )
                {
                    if (!equipmentString.Equals(""))
                    {
                        // SetItem resolves the equipment name, and its type picks the texture
                        // cell. None means the name gave no item, so nothing drops. Types not
                        // listed keep cell (0,0).
                        switch (itemBehavior.SetItem(equipmentString))
                        {
                            case EquipItemType.Arm:
                                equipIndices = new Point(1, 0);
                                break;
                            case EquipItemType.Armor:
                                equipIndices = new Point(3, 0);
                                break;
                            case EquipItemType.Shield:
                                equipIndices = new Point(2, 0);
                                break;
                            case EquipItemType.None:
                                return null;
                        }

                    }
                    else
                    {

                        // The drawn number becomes the pickup's Value and, cast to ObjectType,
                        // chooses its texture cell.
                        itemBehavior.Value = Utility.RandomInt(lowerBound, upperBound);
                        equipIndices = Game.GetItemTextureCell((ObjectType)itemBehavior.Value);
                    }
                    // Pickups get a single-cell 16 by 16 Stopped animation with a matching hitbox.
                    obj.DefineAnimation(AnimType.Stopped, new Animation(equipIndices, new Size(16, 16)));
                    obj.GetAnimation(AnimType.Stopped).HitboxSize = new SizeF(16, 16);
                    
                }
                    

                if (freezeOnAppear)
                {
                    Framework.PlaySound(SoundEffects.GotSpecialItem);
                    itemBehavior.SetAsSingleMove();
                }
                else
                {
                    Framework.PlaySound(itemBehavior.DropSound);
                }
            }
            obj.Location = new PointF(x, y);
            // The freeze flag is also passed to AddObject; coin profiles pass false, since their
            // constructor sets it so.
            Game.CurrentMap.AddObject(obj, freezeOnAppear);

            return obj;
        }

        public override string ToString()
        {
            string outstr = "";
            // The equipment form is checked first, so an equipment profile, whose item is
            // ItemPickup, is not written as a spell pickup.
            if (!equipmentString.Equals(""))
            {
                if (freezeOnAppear)
                {
                    outstr = "*";
                }
                outstr += "EQUIPMENT|" + equipmentString;
                return outstr;
            }
            // MoneyBag also writes as GOLD, so either form reads back through FromString as a Coin
            // profile.
            if ( item == ObjectType.Coin || item == ObjectType.MoneyBag )
            {
                outstr = "GOLD|" + lowerBound.ToString() + "|" + upperBound.ToString();
                return  outstr;
            }
            if (item == ObjectType.ItemPickup)
            {

                // Only lowerBound is checked, matching the single value FromString gives each
                // keyword.
                if ( lowerBound == 83 )
                {
                    outstr = "FIREBALL";
                    return outstr;
                }
                if (lowerBound == 84)
                {
                    outstr = "TORNADO";
                    return outstr;
                }
                if (lowerBound == 85)
                {
                    outstr = "ARROW";
                    return outstr;
                }
                if (lowerBound == 86)
                {
                    outstr = "BOOMERANG";
                    return outstr;
                }
                if (lowerBound == 77)
                {
                    outstr = "MEDICINE";
                    return outstr;
                }
                if ( lowerBound == 87 )
                {
                    outstr = "LIGHTNING";
                    return outstr;
                }
            }
            // Any other profile writes its type name, prefixed by '*' when frozen, for FromString
            // to parse back through ParseObjectTypeString.
            if (freezeOnAppear )
            {
                outstr = "*";
            }
            outstr += item.ToString();
            return outstr;
            
        }
    }
}
