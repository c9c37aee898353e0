-- Start data of a new QuadaVan installation (loaded once, after 01-schema.sql, when the database is new).
-- No licence, activation, serial number or paid subscription is written here: a new installation is a fresh
-- 90-day desktop trial (TInfor) and, on the web, companies without subscriptions.

-- Account natures: the codes of TAccount.FNONature (Zero.Core.Infrastructure.AccountNature), their names as
-- Accounts.ashx shows them, the normal balance side (FDC: 1 debit, -1 credit, as EntryDC) and the statement group.
insert into tacctnature (fnonature, fname, fdc, ftype, fseq)
select v.fnonature, v.fname, v.fdc, v.ftype, v.fseq
from (values
    ('NonCurrentAssets', 'Non-current Assets', 1, 'Assets', 1),
    ('FixedAssets', 'Fixed Assets', 1, 'Assets', 2),
    ('AccumulatedDepreciation', 'Accumulated Depreciation', -1, 'Assets', 3),
    ('CurrentAssets', 'Current Assets', 1, 'Assets', 4),
    ('AccountsReceivable', 'Accounts Receivable', 1, 'Assets', 5),
    ('ProvisionForBadDebt', 'Provision for Bad Debt', -1, 'Assets', 6),
    ('Inventory', 'Inventory', 1, 'Assets', 7),
    ('Cash', 'Cash', 1, 'Assets', 8),
    ('Bank', 'Bank', 1, 'Assets', 9),
    ('TaxReceivable', 'Tax Receivable', 1, 'Assets', 10),
    ('CurrentLiabilities', 'Current Liabilities', -1, 'Liabilities', 11),
    ('AccountsPayable', 'Accounts Payable', -1, 'Liabilities', 12),
    ('AccruedExpenses', 'Accrued Expenses', -1, 'Liabilities', 13),
    ('TaxPayable', 'Tax Payable', -1, 'Liabilities', 14),
    ('NonCurrentLiabilities', 'Non-current Liabilities', -1, 'Liabilities', 15),
    ('Equity', 'Equity', -1, 'Equity', 16),
    ('RetainedEarnings', 'Retained Earnings', -1, 'Equity', 17),
    ('Revenue', 'Revenue', -1, 'Revenue', 18),
    ('OtherIncome', 'Other Income', -1, 'Revenue', 19),
    ('SalesReturn', 'Sales Return', 1, 'Revenue', 20),
    ('COGS', 'Cost of Goods Sold', 1, 'Expenses', 21),
    ('PurchasesReturn', 'Purchases Return', -1, 'Expenses', 22),
    ('Expenses', 'Expenses', 1, 'Expenses', 23),
    ('OtherExpenses', 'Other Expenses', 1, 'Expenses', 24)
) as v(fnonature, fname, fdc, ftype, fseq)
where not exists (select 1 from tacctnature n where n.fnonature = v.fnonature);

-- Countries: the values TAccountBook.FCountry takes (the list CommonInformation.GetCountryName knows).
insert into tcountry (fcountry, fname)
select v.fcountry, v.fname
from (values
    ('Afghanistan', 'Afghanistan'),
    ('Albania', 'Albania'),
    ('Algeria', 'Algeria'),
    ('AmericanSamoa', 'American Samoa'),
    ('Andorra', 'Andorra'),
    ('Angola', 'Angola'),
    ('Anguilla', 'Anguilla'),
    ('Antarctica', 'Antarctica'),
    ('Antigua And Barbuda', 'Antigua And Barbuda'),
    ('Argentina', 'Argentina'),
    ('Armenia', 'Armenia'),
    ('Aruba', 'Aruba'),
    ('Australia', 'Australia'),
    ('Austria', 'Austria'),
    ('Azerbaijan', 'Azerbaijan'),
    ('Bahamas', 'Bahamas'),
    ('Bahrain', 'Bahrain'),
    ('Bangladesh', 'Bangladesh'),
    ('Barbados', 'Barbados'),
    ('Belarus', 'Belarus'),
    ('Belgium', 'Belgium'),
    ('Belize', 'Belize'),
    ('Benin', 'Benin'),
    ('Bermuda', 'Bermuda'),
    ('Bhutan', 'Bhutan'),
    ('Bolivia', 'Bolivia'),
    ('Bosnia And Herzegowina', 'Bosnia And Herzegowina'),
    ('Botswana', 'Botswana'),
    ('Bouvet Island', 'Bouvet Island'),
    ('Brazil', 'Brazil'),
    ('British Indian Ocean Territory', 'British Indian Ocean Territory'),
    ('Brunei Darussalan', 'Brunei Darussalan'),
    ('Bulgaria', 'Bulgaria'),
    ('Burkina Faso', 'Burkina Faso'),
    ('Burma', 'Burma'),
    ('Burundi', 'Burundi'),
    ('Cambodia', 'Cambodia'),
    ('Cameroon', 'Cameroon'),
    ('Canada', 'Canada'),
    ('Canton and Enderbury Islands', 'Canton and Enderbury Islands'),
    ('Cape Verde', 'Cape Verde'),
    ('Cayman Islands', 'Cayman Islands'),
    ('Central African Republic', 'Central African Republic'),
    ('Chad', 'Chad'),
    ('Chile', 'Chile'),
    ('Christmas Island', 'Christmas Island'),
    ('Cocos(Keeling)Islands', 'Cocos(Keeling)Islands'),
    ('Colombia', 'Colombia'),
    ('Comoros', 'Comoros'),
    ('Congo', 'Congo'),
    ('Congo, Democratic Republic', 'Congo, Democratic Republic'),
    ('Cook Islands', 'Cook Islands'),
    ('Costa Rica', 'Costa Rica'),
    ('CoteD''Ivoire', 'Cote D''Ivoire'),
    ('Croatia', 'Croatia'),
    ('Cuba', 'Cuba'),
    ('Cyprus', 'Cyprus'),
    ('Czech Republic', 'Czech Republic'),
    ('Denmark', 'Denmark'),
    ('Djibouti', 'Djibouti'),
    ('Dominica', 'Dominica'),
    ('Dominican Republic', 'Dominican Republic'),
    ('Dronning Maud Land', 'Dronning Maud Land'),
    ('East Timor', 'East Timor'),
    ('Ecuador', 'Ecuador'),
    ('Egypt', 'Egypt'),
    ('ElSalvador', 'El Salvador'),
    ('Equatorial Guinea', 'Equatorial Guinea'),
    ('Eritrea', 'Eritrea'),
    ('Estonia', 'Estonia'),
    ('Ethiopia', 'Ethiopia'),
    ('Faroe Islands', 'Faroe Islands'),
    ('Falkland Islands', 'Falkland Islands'),
    ('Fiji', 'Fiji'),
    ('Finland', 'Finland'),
    ('France', 'France'),
    ('France,Metropolitan', 'France,Metropolitan'),
    ('French Guiana', 'French Guiana'),
    ('French Polynesia', 'French Polynesia'),
    ('French Southern Territories', 'French Southern Territories'),
    ('Gabon', 'Gabon'),
    ('Gambia', 'Gambia'),
    ('Georgia', 'Georgia'),
    ('Germany', 'Germany'),
    ('Ghana', 'Ghana'),
    ('Gibraltar', 'Gibraltar'),
    ('Great Britain', 'Great Britain'),
    ('Greece', 'Greece'),
    ('Greenland', 'Greenland'),
    ('Grenada', 'Grenada'),
    ('Guadeloupe', 'Guadeloupe'),
    ('Guam', 'Guam'),
    ('Guatemala', 'Guatemala'),
    ('Guernsey', 'Guernsey'),
    ('Guinea-Bissau', 'Guinea-Bissau'),
    ('Guinea', 'Guinea'),
    ('Guyana', 'Guyana'),
    ('Haiti', 'Haiti'),
    ('Heard And McDonald Islands', 'Heard And Mc Donald Islands'),
    ('Honduras', 'Honduras'),
    ('Hungary', 'Hungary'),
    ('Iceland', 'Iceland'),
    ('India', 'India'),
    ('Iran', 'Iran'),
    ('Iraq', 'Iraq'),
    ('Ireland', 'Ireland'),
    ('Isle of Man', 'Isle of Man'),
    ('Israel', 'Israel'),
    ('Italy', 'Italy'),
    ('Ivory Coast', 'Ivory Coast'),
    ('Jamaica', 'Jamaica'),
    ('Japan', 'Japan'),
    ('Jersey', 'Jersey'),
    ('Johnston Island', 'Johnston Island'),
    ('Jordan', 'Jordan'),
    ('Kampuchea', 'Kampuchea'),
    ('Kazakhstan', 'Kazakhstan'),
    ('Kenya', 'Kenya'),
    ('Kiribati', 'Kiribati'),
    ('North Korea(People''s Republic Of Korea)', 'North Korea(People''s Republic Of Korea)'),
    ('South Korea(Republic Of Korea)', 'South Korea(Republic Of Korea)'),
    ('Kuwait', 'Kuwait'),
    ('Kyrgyzstan', 'Kyrgyzstan'),
    ('LaoPeople''s Republic', 'Lao People''s Republic'),
    ('Lativia', 'Lativia'),
    ('Lebanon', 'Lebanon'),
    ('Lesotho', 'Lesotho'),
    ('Liberia', 'Liberia'),
    ('Libyan Arab Jamahiriya', 'Libyan Arab Jamahiriya'),
    ('Liechtenstein', 'Liechtenstein'),
    ('Lithuania', 'Lithuania'),
    ('Luxembourg', 'Luxembourg'),
    ('Macedonia', 'Macedonia'),
    ('Madagascar', 'Madagascar'),
    ('Malawi', 'Malawi'),
    ('Maldives', 'Maldives'),
    ('Mali', 'Mali'),
    ('Malta', 'Malta'),
    ('MarshallIslands', 'Marshall Islands'),
    ('Martinique', 'Martinique'),
    ('Mauritania', 'Mauritania'),
    ('Mauritius', 'Mauritius'),
    ('Mayotte', 'Mayotte'),
    ('Micronesia', 'Micronesia'),
    ('Midway Islands', 'Midway Islands'),
    ('Mexico', 'Mexico'),
    ('Moldova', 'Moldova'),
    ('Monaco', 'Monaco'),
    ('Mongolia', 'Mongolia'),
    ('Montenegro', 'Montenegro'),
    ('Montserrat', 'Montserrat'),
    ('Morocco', 'Morocco'),
    ('Mozambique', 'Mozambique'),
    ('Myanmar', 'Myanmar'),
    ('Nauru', 'Nauru'),
    ('Namibia', 'Namibia'),
    ('Nepal', 'Nepal'),
    ('Netherlands Antilles', 'Netherlands Antilles'),
    ('Netherlands', 'Netherlands'),
    ('New Caledonia', 'New Caledonia'),
    ('New Zealand', 'New Zealand'),
    ('Nicaragua', 'Nicaragua'),
    ('Niger', 'Niger'),
    ('Nigeria', 'Nigeria'),
    ('Niue', 'Niue'),
    ('NorfolkIsland', 'Norfolk Island'),
    ('Northern Mariana Islands', 'Northern Mariana Islands'),
    ('Norway', 'Norway'),
    ('Oman', 'Oman'),
    ('Pakistan', 'Pakistan'),
    ('Palau', 'Palau'),
    ('Panama', 'Panama'),
    ('Papua New Guinea', 'Papua New Guinea'),
    ('Paraguay', 'Paraguay'),
    ('Peru', 'Peru'),
    ('Philippines', 'Philippines'),
    ('Pitcairn', 'Pitcairn'),
    ('Poland', 'Poland'),
    ('Portugal', 'Portugal'),
    ('PuertoRico', 'Puerto Rico'),
    ('Qatar', 'Qatar'),
    ('Reunion', 'Reunion'),
    ('Romania', 'Romania'),
    ('RussianFederation', 'Russian Federation'),
    ('Rwanda', 'Rwanda'),
    ('Samoa', 'Samoa'),
    ('Samoa (America)', 'Samoa (America)'),
    ('SanMarino', 'San Marino'),
    ('Sao Tome And Principe', 'Sao Tome And Principe'),
    ('Saudi Arabia', 'Saudi Arabia'),
    ('Senegal', 'Senegal'),
    ('Serbia', 'Serbia'),
    ('Seychelles', 'Seychelles'),
    ('SierraLeone', 'Sierra Leone'),
    ('Slovakia', 'Slovakia'),
    ('Slovenia', 'Slovenia'),
    ('SolomonIslands', 'Solomon Islands'),
    ('Somalia', 'Somalia'),
    ('South Africa', 'South Africa'),
    ('Spain', 'Spain'),
    ('SriLanka', 'Sri Lanka'),
    ('St Helena', 'St Helena'),
    ('SaintKittsAndNevis', 'Saint Kitts And Nevis'),
    ('SaintLucia', 'Saint Lucia'),
    ('SaintVincentAndTheGrenadines', 'Saint Vincent And The Grenadines'),
    ('St Pierreand Miquelon', 'St Pierreand Miquelon'),
    ('Sudan', 'Sudan'),
    ('Suriname', 'Suriname'),
    ('Svalbard And JanMayen Islands', 'Svalbard And Jan Mayen Islands'),
    ('Swaziland', 'Swaziland'),
    ('Sweden', 'Sweden'),
    ('Switzerland', 'Switzerland'),
    ('Syrian Arab Republic', 'Syrian Arab Republic'),
    ('Tahiti', 'Tahiti'),
    ('Taiwan', 'Taiwan'),
    ('Tajikistan', 'Tajikistan'),
    ('Tanzania', 'Tanzania'),
    ('Thailand', 'Thailand'),
    ('Timor-Leste', 'Timor-Leste'),
    ('Togo', 'Togo'),
    ('Tonga', 'Tonga'),
    ('Trinidad And Tobago', 'Trinidad And Tobago'),
    ('Tunisia', 'Tunisia'),
    ('Turkey', 'Turkey'),
    ('Turkmenistan', 'Turkmenistan'),
    ('Turks And Caicos Islands', 'Turks And Caicos Islands'),
    ('Tuvalu', 'Tuvalu'),
    ('Uganda', 'Uganda'),
    ('Ukraine', 'Ukraine'),
    ('United Arab Emirates', 'United Arab Emirates'),
    ('United Kingdom', 'United Kingdom'),
    ('United States', 'United States'),
    ('Upper Volta', 'Upper Volta'),
    ('Uruguay', 'Uruguay'),
    ('Uzbekistan', 'Uzbekistan'),
    ('Vanuatu', 'Vanuatu'),
    ('Vatican City State', 'Vatican City State'),
    ('Venezuela', 'Venezuela'),
    ('Vietnam', 'Vietnam'),
    ('Virgin Islands(British)', 'Virgin Islands(British)'),
    ('Virgin Islands(U.S.)', 'Virgin Islands(U.S.)'),
    ('Wake Island', 'Wake Island'),
    ('Wallis And FutunaIslands', 'Wallis And Futuna Islands'),
    ('Western Sahara', 'Western Sahara'),
    ('Western Samoa', 'Western Samoa'),
    ('Yemen', 'Yemen'),
    ('Zaire', 'Zaire'),
    ('Zambia', 'Zambia'),
    ('Zimbabwe', 'Zimbabwe')
) as v(fcountry, fname)
where not exists (select 1 from tcountry c where c.fcountry = v.fcountry);

-- Provinces with their own sales-tax rate (percent), read by AccountBookRepository.GetCities: a company whose
-- country has rows here gets the tax choice on its home page (ShowTax). Canada: GST 5 % or HST by province.
insert into tcity (fcountry, fcity, ftax)
select v.fcountry, v.fcity, v.ftax
from (values
    ('Canada', 'Alberta', 5.00),
    ('Canada', 'British Columbia', 5.00),
    ('Canada', 'Manitoba', 5.00),
    ('Canada', 'New Brunswick', 15.00),
    ('Canada', 'Newfoundland and Labrador', 15.00),
    ('Canada', 'Northwest Territories', 5.00),
    ('Canada', 'Nova Scotia', 14.00),
    ('Canada', 'Nunavut', 5.00),
    ('Canada', 'Ontario', 13.00),
    ('Canada', 'Prince Edward Island', 15.00),
    ('Canada', 'Quebec', 5.00),
    ('Canada', 'Saskatchewan', 5.00),
    ('Canada', 'Yukon', 5.00)
) as v(fcountry, fcity, ftax)
where not exists (select 1 from tcity c where c.fcountry = v.fcountry and c.fcity = v.fcity);

-- Desktop settings (TInfor, read through InforService and directly): a fresh trial that starts the day the
-- database is made. IsTrial/StartDate drive the 90-day trial (CommonInformation.CheckAccess, GetRemainDay,
-- GetStartDate/GetEndDate), Language is the desktop language, Country the default of Soft/Regist.aspx.
-- Not written: UserCount (the licensed user count, written by activation; without it the user cap comes from
-- subscriptions) and Password (the desktop admin password, set through Ajax/Base/SetSoftPassword.ashx).
insert into tinfor (fkey, fvalue)
select v.fkey, v.fvalue
from (values
    ('IsTrial', 'true'),
    ('StartDate', to_char(localtimestamp, 'YYYY-MM-DD')),
    ('Language', 'en-gb'),
    ('Country', 'United States')
) as v(fkey, fvalue)
where not exists (select 1 from tinfor i where i.fkey = v.fkey);

-- Demo companies for Main/ValuedTrip.aspx ("try the demo"), which signs in with the e-mail and password named by
-- the appSettings VTUser/VTPassword (enterprise), VTStandardUser/VTStandardPassword (standard) and
-- VTPersonalUser/VTPersonalPassword (personal). Each is a confirmed registration (Ajax/Main/Register.ashx:
-- TAccountBook, TUser, system currency, admin TUserAccount) with what Main/CompleteRegist.aspx seeds on
-- confirmation. Fixed IDs: TAccountBook.FIDAB and TUser.FIDUser 1 (enterprise), 2 (standard), 3 (personal).

insert into taccountbook (fidab, fname, fcontact, fcontactno, femail, fcpafirm, fregisttype, fotherindus, fcountry, fisvalid, fvalidcode, fjoindate, findustry, furl, ftype)
overriding system value
select 1, 'Demo Trading Company', 'Demo', '', 'demo@quadavan.example', 'e', 'we', '', 'United States', 1, '', localtimestamp(3), '', '', 0
where not exists (select 1 from taccountbook where fidab = 1);

insert into tuser (fiduser, fno, fpassword, ffristname, flastname, fdesc, femail, fgender, fremark, fbirthday)
overriding system value
select 1, '', 'demo', '', 'Demo', '', 'demo@quadavan.example', 0, '', '1900-01-01'
where not exists (select 1 from tuser where fiduser = 1);

insert into tuseraccount (fidab, fiduser, fisadmin)
select 1, 1, 1
where not exists (select 1 from tuseraccount where fidab = 1 and fiduser = 1);

insert into tcurrency (fidab, fcur, fname, frate, ftype)
select 1, 'USD', 'US Dollar', 1, 1
where not exists (select 1 from tcurrency where fidab = 1 and ftype = 1);

-- Companies 1 and 2 get the same enterprise seed.
insert into taccount (fidab, fdc, fno, fname, fnonature, fisdefault)
select c.fidab, 1, v.fno, v.fname, v.fnonature, v.fisdefault
from (values
    ('1000', 'Investment', 'NonCurrentAssets', 0),
    ('2000', 'Current Assets', 'CurrentAssets', 0),
    ('2100', 'Accounts Receivable', 'AccountsReceivable', 0),
    ('1100', 'Fixed Assets', 'FixedAssets', 0),
    ('1200', 'Accumulated Depreciation', 'AccumulatedDepreciation', 0),
    ('2200', 'Provision for Bad Debts', 'CurrentAssets', 0),
    ('2300', 'Deposits and Prepayments', 'CurrentAssets', 0),
    ('2400', 'Inventory', 'Inventory', 1),
    ('2500', 'Cash at Bank', 'Cash', 0),
    ('2600', 'Cash on Hand', 'Cash', 0),
    ('2700', 'Tax Receivable', 'TaxReceivable', 0),
    ('3000', 'Current Liabilities', 'CurrentLiabilities', 0),
    ('3100', 'Accounts Payable', 'AccountsPayable', 0),
    ('3200', 'Accrued Expenses', 'AccruedExpenses', 1),
    ('3300', 'Tax Payable', 'TaxPayable', 0),
    ('4000', 'Long-term Loan', 'NonCurrentLiabilities', 0),
    ('5000', 'Share Capital', 'Equity', 0),
    ('5100', 'Shareholders'' Fund', 'Equity', 0),
    ('5200', 'Retained Earnings', 'RetainedEarnings', 0),
    ('6000', 'Sales', 'Revenue', 0),
    ('6100', 'Sales Return', 'SalesReturn', 1),
    ('6200', 'Bank Interest Income', 'OtherIncome', 0),
    ('6300', 'Gain/Loss on Exchange Difference', 'OtherIncome', 0),
    ('7000', 'Cost of Sales', 'COGS', 0),
    ('7100', 'Opening Inventory', 'COGS', 0),
    ('7200', 'Purchase Return', 'PurchasesReturn', 1),
    ('7300', 'Closing Inventory', 'COGS', 0),
    ('8000', 'Expenses', 'Expenses', 0),
    ('8100', 'Travelling Expenses', 'Expenses', 0),
    ('8200', 'Provision for Bad Debts', 'Expenses', 0),
    ('8300', 'Bad Debts Written Off', 'Expenses', 0),
    ('9000', 'Other Expenses', 'OtherExpenses', 0)
) as v(fno, fname, fnonature, fisdefault)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from taccount a where a.fidab = c.fidab);

insert into temployee (fidab, fno, fname, ftype, ftel, fmobile, fbirthday)
select c.fidab, 'SA001', 'Mr. Salesman', 1, '356-12345678', '356-23456789', '1988-05-01'
from (values (1), (2)) as c(fidab)
where not exists (select 1 from temployee where fidab = c.fidab);

insert into tlocation (fidab, fno, fname)
select c.fidab, null, v.fname
from (values ('Warehouse A'), ('Warehouse B')) as v(fname)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from tlocation where fidab = c.fidab);

insert into tcategory (fidab, fno, fname)
select c.fidab, null, 'Network Systems'
from (values (1), (2)) as c(fidab)
where not exists (select 1 from tcategory where fidab = c.fidab);

insert into tcolor (fidab, fno, fname)
select c.fidab, '', v.fname
from (values ('Red'), ('Blue')) as v(fname)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from tcolor where fidab = c.fidab);

insert into tsize (fidab, fno, fname)
select c.fidab, '', v.fname
from (values ('Large'), ('Small')) as v(fname)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from tsize where fidab = c.fidab);

insert into tbusinessentity (fidab, fno, fname, ftype, fcontact, ftel, fmobile, fcorraddress, fdeliaddress, ffax, femail, fcreditlimit, fcreditterm, fidreturnaccount)
select c.fidab, v.fno, v.fname, v.ftype, v.fcontact, v.ftel, v.fmobile, v.faddr, v.faddr, v.ffax, v.femail, v.flimit, v.fterm,
       coalesce((select min(a.fidacct) from taccount a where a.fidab = c.fidab and a.fnonature = v.freturn), 0)
from (values
    ('C001', 'Customer A', -1, 'Mr. A', '123-12345678', '123-23456789', 'Customer Address', '123-34567890', 'a@a.com', 10000, 30, 'SalesReturn'),
    ('S001', 'Supplier A', 1, 'Mr. SA', '321-87654321', '321-9876543', 'Supplier Address', '321-0987654', 'sa@sa.com', 20000, 45, 'PurchasesReturn'),
    ('V001', 'Vendor A', 2, 'Mr. VA', '246-12341234', '246-23452345', 'Vendor Address', '246-34563456', 'va@va.com', 30000, 60, '')
) as v(fno, fname, ftype, fcontact, ftel, fmobile, faddr, ffax, femail, flimit, fterm, freturn)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from tbusinessentity where fidab = c.fidab);

insert into tinventory (fidab, fno, fname, fspec, fidcategory, fidlocation, fperiodfrom, fperiodto, fidcolor, fidsize)
select c.fidab, v.fno, v.fname, v.fspec,
       (select min(fidcategory) from tcategory where fidab = c.fidab),
       (select min(fidlocation) from tlocation where fidab = c.fidab),
       '1900-01-01', '1900-01-01',
       (select min(fidcolor) from tcolor where fidab = c.fidab),
       (select min(fidsize) from tsize where fidab = c.fidab)
from (values ('I001', 'Inventory A', 'Product Development'), ('I002', 'Inventory B', 'Finished Goods')) as v(fno, fname, fspec)
cross join (values (1), (2)) as c(fidab)
where not exists (select 1 from tinventory where fidab = c.fidab);

insert into taccountbook (fidab, fname, fcontact, fcontactno, femail, fcpafirm, fregisttype, fotherindus, fcountry, fisvalid, fvalidcode, fjoindate, findustry, furl, ftype)
overriding system value
select 2, 'Demo Standard Company', 'Demo', '', 'demo.standard@quadavan.example', 's', 'ws', '', 'United States', 1, '', localtimestamp(3), '', '', 0
where not exists (select 1 from taccountbook where fidab = 2);

insert into tuser (fiduser, fno, fpassword, ffristname, flastname, fdesc, femail, fgender, fremark, fbirthday)
overriding system value
select 2, '', 'demo', '', 'Demo', '', 'demo.standard@quadavan.example', 0, '', '1900-01-01'
where not exists (select 1 from tuser where fiduser = 2);

insert into tuseraccount (fidab, fiduser, fisadmin)
select 2, 2, 1
where not exists (select 1 from tuseraccount where fidab = 2 and fiduser = 2);

insert into tcurrency (fidab, fcur, fname, frate, ftype)
select 2, 'USD', 'US Dollar', 1, 1
where not exists (select 1 from tcurrency where fidab = 2 and ftype = 1);

insert into taccountbook (fidab, fname, fcontact, fcontactno, femail, fcpafirm, fregisttype, fotherindus, fcountry, fisvalid, fvalidcode, fjoindate, findustry, furl, ftype)
overriding system value
select 3, 'Demo Personal Accounts', 'Demo', '', 'demo.personal@quadavan.example', 'p', 'wp', '', 'United States', 1, '', localtimestamp(3), '', '', 0
where not exists (select 1 from taccountbook where fidab = 3);

insert into tuser (fiduser, fno, fpassword, ffristname, flastname, fdesc, femail, fgender, fremark, fbirthday)
overriding system value
select 3, '', 'demo', '', 'Demo', '', 'demo.personal@quadavan.example', 0, '', '1900-01-01'
where not exists (select 1 from tuser where fiduser = 3);

insert into tuseraccount (fidab, fiduser, fisadmin)
select 3, 3, 1
where not exists (select 1 from tuseraccount where fidab = 3 and fiduser = 3);

insert into tcurrency (fidab, fcur, fname, frate, ftype)
select 3, 'USD', 'US Dollar', 1, 1
where not exists (select 1 from tcurrency where fidab = 3 and ftype = 1);

insert into taccount (fidab, fdc, fno, fname, fnonature, fisdefault)
select 3, 1, v.fno, v.fname, v.fnonature, v.fisdefault
from (values
    ('100', 'Salary', 'Revenue', 0),
    ('101', 'Income', 'Revenue', 0),
    ('200', 'Travelling Expenses', 'Expenses', 0),
    ('201', 'Meals', 'Expenses', 0),
    ('202', 'Entertainment', 'Expenses', 0),
    ('203', 'Clothing', 'Expenses', 0),
    ('300', 'Investment', 'CurrentAssets', 0),
    ('301', 'Deposit', 'CurrentAssets', 0),
    ('400', 'Bank Savings Account', 'Bank', 0),
    ('401', 'Bank Current Account', 'Bank', 0),
    ('402', 'Petty Cash', 'Cash', 0)
) as v(fno, fname, fnonature, fisdefault)
where not exists (select 1 from taccount a where a.fidab = 3);

-- The demo rows above were written with explicit keys: move the identity sequences past them.
do $$
begin
    perform setval(pg_get_serial_sequence('taccountbook', 'fidab'), greatest((select max(fidab) from taccountbook), 1));
    perform setval(pg_get_serial_sequence('tuser', 'fiduser'), greatest((select max(fiduser) from tuser), 1));
end
$$;
